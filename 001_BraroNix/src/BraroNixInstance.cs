using BraroNix.Internal;
using BraroNix.Network;
using BraroNix.Configuration;
using BraroNix.Logging;
using BraroNix.Security;
using BraroNix.Database;
using BraroNix.SystemInfo;
using BraroNix.Exceptions;
using System.Net.Http;

namespace BraroNix
{
    /// <summary>
    /// Does all startup work in its constructor; the order matters because later steps read statics
    /// set by earlier ones.
    /// </summary>
    internal class BraroNixInstance
    {
        private const string _dbInternalDatabaseFileName = "app-components.db";

        private const string _dbEncryptionHardwareKey = "BraroNixDBEncryptionHardwareKey";

#if ANDROID
        public Android.App.Activity? CurrentActivity
        {
            get
            {
                if(_currentActivity.TryGetTarget(out var result))
                {
                    return result;
                }
                return null;
            }
            set
            {
                _currentActivity.SetTarget(value!);
            }
        }

        public Android.Content.Context CurrentContext
        {
            get
            {
                var activity = CurrentActivity;
                if (activity != null)
                {
                    return activity;
                }
                else
                {
                    return Android.App.Application.Context;
                }
            }
        }
#endif
        private void DisableStorageFolderBackup()
        {
            
        }

        internal bool IsInitialized { get; private set; }

        /// <summary>
        /// Internal HttpClient for BraroNix
        /// </summary>
        internal HttpClient InternalHttpClient { get; private set; }

        /// <summary>
        /// Internal Database instance for BraroNix
        /// </summary>
        internal InternalDatabase InternalDatabase { get; private set; }

        /// <summary>
        /// Internal network configuration
        /// 
        /// Can only be overriden by the library. User configuration is available at Network.DefaultNetworkConfiguration
        /// </summary>
        internal NetworkConfiguration InternalNetworkConfiguration { get; private set; }

        internal IList<PinEntry> ActivePins { get; private set; }

        /// <summary>
        /// Held weakly so a destroyed activity can be collected; readers must accept a null
        /// activity.
        /// </summary>
#if ANDROID
        private readonly WeakReference<Android.App.Activity?> _currentActivity = new(null);
#endif

        internal BraroNixInstance(BraroNixConfiguration configuration, ILogger? logger)
        {
            BraroNix.Logger = logger;
            BraroNix.LogLevel = configuration.LogLevel;

            // Fills platform-specific storage names before the configuration is published, since
            // hardware storage reads them.
            if (SystemInfo.SystemInfo.Platform == Platform.IOS) // null by default
            {
                configuration.iOSHardwareValueServiceName ??= SystemInfo.SystemInfo.Package; // fallback
                configuration.iOSSecureApplicationTag ??= "BraroNix"; // stays BraroNix
            }
            if (SystemInfo.SystemInfo.Platform == Platform.Android && string.IsNullOrEmpty(configuration.AndroidHardwareValueFileName)) // either user set or default
            {
                configuration.AndroidHardwareValueFileName = "BraroNix.KeyStore.Data";
            }

            BraroNix.BraroNixConfiguration = configuration;

            // Must precede the network setup below, which reads the active pins from this
            // configuration.
            BraroNix.PinConfiguration = CreatePinConfiguration(configuration.PinConfiguration);

            // SqlCipher is set up before any database is opened with the password fetched next.
            Database.Database.InitializeSqlCipher();

            // Use hardware encrypted storage to retrieve database password (Android: KeyStore, Apple: Keychain)
            var hardwareValueStorageFetched = HardwareValueStorage.TryGetValue(_dbEncryptionHardwareKey, configuration.InternalStoragePassword, out string? datastorageInternalDbPassword, SecurityAccessType.WhenUnlockedThisDeviceOnly, false);
            // On first run, or if the stored key is gone, a new random password is made and saved;
            // the existing encrypted database would then no longer open with it.
            if (!hardwareValueStorageFetched)
            {
                datastorageInternalDbPassword = Guid.NewGuid().ToString();
                HardwareValueStorage.SetValue(_dbEncryptionHardwareKey, configuration.InternalStoragePassword, datastorageInternalDbPassword, SecurityAccessType.WhenUnlockedThisDeviceOnly, false); // Set it
            }

            ActivePins = BraroNix.PinConfiguration.Pins;
            // The internal client copies only the timeout from this default, so it is assigned
            // first.
            Network.Network.DefaultNetworkConfiguration = configuration.DefaultNetworkConfiguration ?? new NetworkConfiguration();
            Network.Network.DefaultHttpMessageHandler = Network.Network.CreateHttpMessageHandler();
            Network.Network.DefaultHttpClient = Network.Network.CreateHttpClient(null, Network.Network.DefaultHttpMessageHandler);

            InternalNetworkConfiguration = new NetworkConfiguration
            {
                Timeout = Network.Network.DefaultNetworkConfiguration.Timeout,
            };
            InternalHttpClient = Network.Network.CreateHttpClient(InternalNetworkConfiguration);



            // The database file lives in this folder, so it has to exist before Initialize opens
            // it.
            if (!Directory.Exists(SystemInfo.SystemInfo.StorageFolderPath)) // Check if storage folder has been created, if not create it
            {
                Directory.CreateDirectory(SystemInfo.SystemInfo.StorageFolderPath);
            }
            if(configuration.DisableStorageFolderBackup) // If backup must be disabled
            {
                DisableStorageFolderBackup();
            }

            string databasePath = Path.Combine(SystemInfo.SystemInfo.StorageFolderPath, _dbInternalDatabaseFileName);
            InternalDatabase = new InternalDatabase();
            InternalDatabase.Initialize(databasePath, datastorageInternalDbPassword);


            // Set last, so IsInitialized reports false if any earlier step throws.
            IsInitialized = true;
        }

        /// <summary>
        /// CreatePinConfiguration
        /// 
        /// Create a pin configuration and apply force adds for BraroNix
        /// </summary>
        /// <param name="pinConfiguration">Pin configuration your app has</param>
        /// <returns>Pin configuration including all default BraroNix pins</returns>
        private PinConfiguration CreatePinConfiguration(PinConfiguration? pinConfiguration = null)
        {
            pinConfiguration ??= new PinConfiguration();

            // Disabling pinning returns an empty configuration, which drops the caller's own pins
            // as well as the built-in ones.
            if(pinConfiguration.DisableSSLPinning )
            {
                return new PinConfiguration();
            }

            // Built-in pins for the service hosts; each thumbprint list holds several entries so a
            // certificate rotation still matches one of them.
            AddPinToConfiguration(pinConfiguration, "api.taxoffice.example", ["VI9fkdBhGA/ntQDitNky86cNC61hsqGYxmYToAZkM6g=", "HxzIywXwNuI0wXtmCiDkCAJeq2UYQV4OoTcNax7et4Y=", "uLTXYxPVHEkyNHb+8bSPOzKz946R7dvUMp2YVBwPI40="], expiration: new DateTime(2025, 1, 25));
            AddPinToConfiguration(pinConfiguration, "api-ota.taxoffice.example", ["2jiBtOZLiuRmQsnEY/28lCOHs9hft6UqDADK7a25udA=", "HkGYiOZ9LKCCwKoZ9i/1lEqOO5elOYjgqGsnrbAUqWg=", "uLTXYxPVHEkyNHb+8bSPOzKz946R7dvUMp2YVBwPI40="], expiration: new DateTime(2025, 1, 25));
            AddPinToConfiguration(pinConfiguration, BraroNix.SSLPinningDomain, ["7HIpactkIAq2Y49orFOOQKurWxmmSFZhBCoQYcRhJ3Y="], includeSubdomains: false);

            return pinConfiguration;
        }

        /// <summary>
        /// AddPinToConfiguration
        /// 
        /// Add extra pins to a pin configuration
        /// </summary>
        /// <param name="pinConfiguration">Overriden pin configuration</param>
        /// <param name="domain">Domain name to add to the configuration</param>
        /// <param name="thumbprints">Thumbprint(s) to add to the configuration</param>
        /// <param name="expiration">Expiration date for the thumbprint if available</param>
        /// <param name="includeSubdomains">Include subdomains state for the thumbprint if available</param>
        private void AddPinToConfiguration(PinConfiguration pinConfiguration, string domain, string[] thumbprints, DateTime? expiration = default, bool includeSubdomains = true)
        {
            var pins = pinConfiguration.Pins;
            // Matches domains by exact, case-sensitive string comparison.
            var entryIfExists = pins.FirstOrDefault(x => x.Domain == domain);
            if (entryIfExists == null) // Doesn't exist, just add and finish
            {
                pinConfiguration.AddPinningDomain(domain, thumbprints, expiration, includeSubdomains);
            }
            else // Add thumbprints, but don't override expiration or includeSubdomains, force those to be used
            {
                Logging.Logging.InternalLog(LogLevel.Warning, $"Domain '{domain}' has thumbprints defined by BraroNix as well. These were added to the user-set thumbprint(s) and all other settings have now been overriden by the user (expiration date, includeSubdomains). Check the Pins property to see if the result is correct.");
                // Merges without duplicates and keeps the caller's expiration and
                // includeSubdomains; for example caller pins [A] plus built-in [A, B] give [A, B].
                var existingPins = entryIfExists.Thumbprints?.ToList() ?? [];
                foreach (var thumbprint in thumbprints)
                {
                    if (!existingPins.Any(x => thumbprint.Equals(x)))
                    {
                        existingPins.Add(thumbprint);
                    }
                }

                entryIfExists.Thumbprints = existingPins.ToArray();
                pinConfiguration.Pins = pins;
            }
        }
    }
}
