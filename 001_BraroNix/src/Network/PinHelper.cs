using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using BraroNix.Logging;

namespace BraroNix.Network
{
    /// <summary>
    /// Class that is being used to pin certificates to domains
    /// Extend configuration with list of PinEntries to ensure no other Man-In-The-Middle is solving the client problem
    /// </summary>
    public static class PinHelper
    {
        internal static bool ValidateCertificate(IList<PinEntry>? pins, string? domain, List<X509Certificate> certificates)
        {
            if (string.IsNullOrWhiteSpace(domain))
            {
                Logging.Logging.InternalLog(LogLevel.Warning, $"Could not validate SSL for {domain} because the domain could not be extracted");
                return true;
            }

            if (certificates == null || certificates.Count == 0)
            {
                Logging.Logging.InternalLog(LogLevel.Warning, $"Could not validate SSL for {domain} because no thumbprint was given");
                return true;
            }

            // try to match pin entry with lowest subdomains
            if (pins != null)
            {
                // The entry is an exact domain match, or else the longest parent domain whose
                // entry allows subdomains.
                var pinEntry = GetPinEntryToCheck(pins, domain);
                // The leaf is chosen by subject or alternative-name match, not by its position in
                // the chain.
                var leafCertificate = GetLeafCertificate(domain, certificates);
                // Thumbprints come from every certificate in the chain, not only the leaf.
                var thumbprints = GetThumbprintsFromCertificates(certificates);
                return ValidatePin(domain, pinEntry, thumbprints, leafCertificate);
            }

            return true;
        }

        /// <summary>
        /// Any exception, including an unparsable url, is logged and yields false.
        /// </summary>
        internal static bool PinsAreExpired(IList<PinEntry>? pins, string url)
        {
            if (pins == null)
                return false;

            if (string.IsNullOrWhiteSpace(url))
                return false;

            try
            {
                var domain = new Uri(url).Host;
                var pinEntry = GetPinEntryToCheck(pins, domain);
                return CheckIfPinsAreExpired(domain, pinEntry);
            }
            catch (Exception ex)
            {
                Logging.Logging.InternalLog(LogLevel.Warning, $"Cannot check if pins are expired for url '{url}' because of exception '{ex.Message}'.");
                return false;
            }
        }

        /// <summary>
        /// Validate a certificate based on domain and pins from singleton.
        /// </summary>
        /// <param name="domain">Domain of the certificate (without https://)</param>
        /// <param name="certificates">List of certificates that should be validated</param>
        /// <returns></returns>
        public static bool ValidateCertificate(string domain, List<X509Certificate> certificates)
        {
            return ValidateCertificate(BraroNix.ActivePins, domain, certificates);
        }

        /// <summary>
        /// Get the leaf certificate of the certificate chain to pin on, or a higher level certificate
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="certificates"></param>
        /// <returns></returns>
        private static X509Certificate? GetLeafCertificate(string domain, IEnumerable<X509Certificate> certificates)
        {
            // Prefer certificates whose subject matches the domain exactly or by wildcard
            var leafCertificate = certificates.FirstOrDefault(x => NetworkHelper.GetSubjectName(x).Equals(domain, StringComparison.InvariantCultureIgnoreCase) || WildcardMatch(NetworkHelper.GetSubjectName(x), domain));

            // Match Subject Alternative Name in certificates
            leafCertificate ??= certificates.FirstOrDefault(x => NetworkHelper.GetSubjectAlternativeNames(x).Any(y => y.Equals(domain, StringComparison.InvariantCultureIgnoreCase)));

            // Null when no certificate names the domain; ValidatePin then rejects the connection.
            return leafCertificate;
        }

        private static bool WildcardMatch(string domainWithWildcard, string domain)
        {
            // Dots are escaped and * becomes .+, so "*.example.com" yields ^.+\.example\.com$ and
            // matches "api.example.com".
            var pattern = "^" + domainWithWildcard.Replace(".", "\\.").Replace("*", ".+") + "$";
            return Regex.IsMatch(domain, pattern);
        }

        /// <summary>
        /// Validate pin based on domain, thumbprints from this domain, a pin entry and the leaf certificate
        /// </summary>
        /// <param name="domain">Domain of the certificate</param>
        /// <param name="pinEntry">PinEntry from configuration that contains Thumbprints for Domain</param>
        /// <param name="thumbprints">Thumbprints from the Certificate chain of a call</param>
        /// <param name="leafCertificate">Leaf certificate from Certificate chain </param>
        /// <returns>True/False if the Thumbprints is found for the domain and the leaf certificate for leafCertificateDomain</returns>
        internal static bool ValidatePin(string domain, PinEntry? pinEntry, IList<string> thumbprints, X509Certificate? leafCertificate)
        {
            if (pinEntry == null)
            {
                Logging.Logging.InternalLog(LogLevel.Info, $"No SSL pinning thumbprints found for '{domain}', requests will not be pinned'");
                return true;
            }

            // An expired entry fails even when the thumbprints would match.
            if (CheckIfPinsAreExpired(domain, pinEntry))
            {
                Logging.Logging.InternalLog(LogLevel.Warning, $"SSL pinning for '{domain}' has expired, so it is considered invalid");
                return false;
            }

            if (pinEntry.Thumbprints?.Any() != true)
            {
                Logging.Logging.InternalLog(LogLevel.Warning, $"SSL pinning entry for '{domain}' was found, but did not contain any thumbprints");
                return true;
            }

            if (leafCertificate == null)
            {
                Logging.Logging.InternalLog(LogLevel.Warning, $"SSL pinning leaf certificate is NOT valid for '{domain}'");
                return false;
            }

            // This is an exact, case-sensitive comparison of base64 SHA-256 hashes.
            var foundValidThumbprints = thumbprints.Where(x => pinEntry.Thumbprints!.Contains(x)).ToList();
            if (!foundValidThumbprints.Any())
            {
                Logging.Logging.InternalLog(LogLevel.Warning, $"SSL pinning thumbprint is NOT valid for '{domain}'");
                return false;
            }

            // warn when pinned on a thumbprint that is not on the leaf certificate
            if (!foundValidThumbprints.Contains(thumbprints.FirstOrDefault()))
            {
                // thumbprints[0] is the raw key hash of the first certificate passed in; a match
                // found only further along still passes.
                Logging.Logging.InternalLog(LogLevel.Warning, $"SSL pinning thumbprint is valid for '{domain}', but is pinning on a higher level (fallback) certificate'");
                return true;
            }

            Logging.Logging.InternalLog(LogLevel.Info, $"SSL pinning thumbprint is valid for '{domain}'");
            return true;
        }

        internal static IList<string> GetThumbprintsFromCertificates(IList<X509Certificate> certificates)
        {
            // Each certificate gives two entries in chain order: the hash of the raw public key
            // bytes, then the hash of the SubjectPublicKeyInfo. For example, 3 certificates give 6
            // strings, and a configured pin may use either form.
            var foundCertificates = new List<string>();

            foreach (var certificate in certificates)
            {
                // Read the public key of the certificate and hash it
                var publicKey = certificate.GetPublicKey();
                var publicKeyHash = SHA256.HashData(publicKey);
                foundCertificates.Add(Convert.ToBase64String(publicKeyHash));

                // Read the subject public key info of the certificate and hash it
                var x509Certificate = new X509Certificate2(certificate);
                var pubKey = x509Certificate.PublicKey;
                // SubjectPublicKeyInfo includes the algorithm identifier, which the raw key bytes
                // lack, so the two hashes differ.
                var spki = pubKey.ExportSubjectPublicKeyInfo();
                var spkiHash = SHA256.HashData(spki);
                foundCertificates.Add(Convert.ToBase64String(spkiHash));
            }

            return foundCertificates;
        }

        private static bool CheckIfPinsAreExpired(string domain, PinEntry pinEntry)
        {
            // Expiration is compared with UTC time, so it must be stored as UTC; an entry without
            // an expiration never expires.
            if (pinEntry.Expiration.HasValue && pinEntry.Expiration < DateTime.UtcNow)
                return true;

            return false;
        }

        private static PinEntry? GetPinEntryToCheck(IList<PinEntry> pins, string domain)
        {
            // The exact match is case-sensitive, unlike the leaf certificate match.
            var pinEntry = pins.FirstOrDefault(x => x.Domain.Equals(domain));

            // Parent entries match only on a dot boundary: "example.com" covers "api.example.com"
            // but not "badexample.com".
            var superEntries = pins.Where(x => domain.EndsWith($".{x.Domain}"));
            // The longest parent wins; for "a.b.example.com", "b.example.com" beats "example.com".
            var highestDomain = superEntries.MaxBy(x => x.Domain.Length);
            if (pinEntry == null)
            {
                // If that longest parent lacks IncludeSubdomains, no wider parent is tried; an
                // exact match is used whatever its flag.
                if (highestDomain is not { IncludeSubdomains: true })
                {
                    return null;
                }
                pinEntry = highestDomain;
            }

            return pinEntry;
        }
    }
}
