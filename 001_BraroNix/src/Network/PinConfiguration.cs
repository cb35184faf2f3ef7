/*
 * Holds the SSL pinning setup: a list of PinEntry objects, one per domain, plus a switch that
 * turns pinning off. Entries are added through AddPinningDomain, which rejects repeated domains,
 * or replaced from remote config by InitializeFromRemoteConfig; readers of Pins get copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraroNix.RemoteConfig;
using Plugin.Firebase.RemoteConfig;

namespace BraroNix.Network
{
    public class PinConfiguration
    {
        private IList<PinEntry> _pinEntries;
        /// <summary>
        /// The getter returns a new list of copied entries, with thumbprints copied too, so
        /// changing the returned list or its entries does not alter the stored pins; the list is
        /// empty, not null, when nothing is configured.
        /// </summary>
        public IList<PinEntry> Pins
        {
            get => GetPins();
            internal set => _pinEntries = value;                
        }

        public bool DisableSSLPinning { get; set; } 

        public PinConfiguration AddPinningDomain(string domain, string thumbprint, DateTime? expiration = null, bool includeSubdomains = true)
        {
            return AddPinningDomain(domain, new[] { thumbprint }, expiration, includeSubdomains);
        }

        public PinConfiguration AddPinningDomain(string domain, string[] thumbprints, DateTime? expiration = null, bool includeSubdomains = true)
        {
            if (_pinEntries == null)
            {
                _pinEntries = new List<PinEntry>();
            }

            // Domains are compared exactly and case-sensitively; adding the same domain twice
            // throws ArgumentException.
            if (_pinEntries.Any(x => x.Domain == domain))
            {
                throw new ArgumentException($"Domain has already been configured for pinning");
            }
            _pinEntries.Add(new PinEntry() { Domain = domain, IncludeSubdomains = includeSubdomains, Thumbprints = thumbprints, Expiration = expiration });

            return this;
        }

        private List<PinEntry> GetPins()
        {
            List<PinEntry> pins = new List<PinEntry>();
            if (_pinEntries?.Any() == true)
            {
                foreach (var pinEntry in _pinEntries)
                {
                    pins.Add(new PinEntry { Domain = pinEntry.Domain, Thumbprints = new List<string>(pinEntry.Thumbprints?.ToArray() ?? Array.Empty<string>()), Expiration = pinEntry.Expiration, IncludeSubdomains = pinEntry.IncludeSubdomains });
                }
            }
            return pins;
        }

        /// <summary>
        /// Fetches and activates remote config, then reads the signed value stored under the key
        /// environment + "_Pins". When that value is null the current pins stay as they are.
        /// Otherwise every entry except one hard-coded domain is removed, and each remote host is
        /// added with its pin hashes, no expiration and subdomains included.
        /// </summary>
        public async Task InitializeFromRemoteConfig(string environment)
        {
            await CrossFirebaseRemoteConfig.Current.FetchAndActivateAsync();
            var remoteConfigPins = await Parser.GetSignedValue<RemoteConfigPins>(environment + "_Pins");
            if (remoteConfigPins != null)
            {
                foreach (var entry in (_pinEntries ?? new List<PinEntry>()).Where(x => x.Domain != "pc.monitor.example").ToList())
                {
                    _pinEntries.Remove(entry);
                }
                // A remote domain that is still present, such as the kept one, is skipped and the
                // rest are still added.
                foreach (var domain in remoteConfigPins.Domains)
                {
                    if (_pinEntries?.Any(x => x.Domain == domain.Url.Host) == true)
                    {
                        continue;
                    }
                    AddPinningDomain(domain.Url.Host, domain.Pins.Select(x => x.Hash).ToArray());
                }
            }
        }
    }
}
