/*
 * Holds the app's static settings: file and key names, target environment, timeouts and intervals,
 * values built from byte arrays, relative API paths, URI scheme prefixes and certificate pins.
 * Builders combine these into the BraroNix, network and analytics configuration objects. Most
 * members are expression-bodied, so every read runs the expression again and returns a new object.
 * BackendBaseUrl, FilesBaseUrl and SyncfusionLicense are instead static fields, created once when
 * the class initializes. The API paths depend on the current culture and are recomputed on each
 * access.
 */
using System;
using BraroNix.Configuration;
using BraroNix.Forms.Configuration;
using BraroNix.Network;
using BraroNix.Analytics;
using BraroNix.Security;
using BraroNix.SystemInfo;

namespace FENVOVEL.Constants
{
    public static class AppSettingsConstants
    {
        public static string DatabaseFileName => "fenvovel-database.db";
        public static TargetEnvironment TargetEnvironment => TargetEnvironment.Prod;
        /// <summary>
        /// The constants here are used by their value, not their member name. For example,
        /// SystemNotificationsEnabled yields "NotificationsEnabled", so the value is the text other
        /// code actually sees.
        /// </summary>
        public const string EffectGroupName = "FENVOVEL.Effects";
        public const string SystemNotificationsEnabled = "NotificationsEnabled";
        public const string AllFavoriteCountriesEnabled = "AllFavoriteCountriesEnabled";
        public const string StatisticsEnabled = "StatisticsEnabled";
        public const string MainAppIconActive = "MainAppIconActive";


        public static ObfuscatedConst MnsAppId => new ObfuscatedConst(new byte[32], new byte[3]);
        public static ObfuscatedConst PiwikId => new ObfuscatedConst(new byte[32], new byte[36]);
        public static ObfuscatedConst PiwikUrl => new ObfuscatedConst(new byte[32], new byte[51]);
        public static bool EnableTracing => false;

        public static ObfuscatedConst LegacyBackendHeader => new ObfuscatedConst(new byte[32], new byte[32]);

        public static ObfuscatedConst BraroNixInternalStoragePassword => new ObfuscatedConst(new byte[32], new byte[20]);

        public static ObfuscatedConst AppCenterAndroidId => new ObfuscatedConst(new byte[32], new byte[36]);
        public static ObfuscatedConst AppCenterIosId => new ObfuscatedConst(new byte[32], new byte[36]);



        /// <summary>
        /// Each read builds a new configuration. It passes the storage password and false to the
        /// constructor, then rebuilds the 30-second network settings and the pin set through
        /// GetPinConfiguration. A caller that needs one shared instance must keep the returned
        /// object.
        /// </summary>
        public static BraroNixConfiguration BraroNixConfiguration => new BraroNixConfiguration(BraroNixInternalStoragePassword, false)
        {
            DefaultNetworkConfiguration = DefaultNetworkConfiguration,
            iOSHardwareValueServiceName = SystemInfo.Package,
            DisableStorageFolderBackup = true,
            PinConfiguration = GetPinConfiguration()
        };

        private static NetworkConfiguration DefaultNetworkConfiguration => new NetworkConfiguration
        {
            Timeout = TimeSpan.FromSeconds(30)
        };


        public static TimeSpan LifecycleTimeoutFromNotification => TimeSpan.FromSeconds(8);
        public static BraroNixFormsConfiguration BraroNixFormsConfiguration => new BraroNixFormsConfiguration();
        /// <summary>
        /// The explicit string conversions run again on every read, filling the AppCenter ID for
        /// each platform and the Piwik ID and URL.
        /// </summary>
        public static AnalyticsConfiguration AnalyticsConfiguration => new AnalyticsConfiguration
        {
            AndroidAppCenterId = (string)AppCenterAndroidId,
            IosAppCenterId = (string)AppCenterIosId,
            PiwikId = (string)PiwikId,
            PiwikUrl = (string)PiwikUrl
        };
        /// <summary>
        /// This simply returns TargetEnvironment, so changing that property moves this target along
        /// with it.
        /// </summary>
        public static TargetEnvironment MnsTargetEnvironment => TargetEnvironment;
        
        public static int LifecycleDoNotShowInfoAgainWithinAmountOfDays => 1;
        public static int BackgroundRefreshDelayInMinutes => 60;
        public static int AnalyticsResumeEventDelayInMinutes => 15;
        public static int RetryFailedNotificationRegistrationInMinutes => 5;
        public static ObfuscatedConst DatabaseEncryptionKey => new ObfuscatedConst(new byte[32], new byte[20]);

        /// <summary>
        /// These are plain static fields, not properties. They are initialized once with the class
        /// and, lacking readonly, can be reassigned by any code at runtime.
        /// </summary>
        public static ObfuscatedConst BackendBaseUrl = new ObfuscatedConst(new byte[32], new byte[39]);
        public static ObfuscatedConst FilesBaseUrl = new ObfuscatedConst(new byte[32], new byte[39]);
        /// <summary>
        /// This reads the current culture on every access. A two-letter name of "nl" gives an empty
        /// segment. Any other language, for example "de" or "fr", gives "/en".
        /// </summary>
        private static string SetInternationalUrlPath => System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "nl" ? string.Empty : "/en";
        /// <summary>
        /// The prefix has no leading slash and ends with one, so each endpoint below appends its
        /// name directly. Under an "nl" culture GetCountriesUrl is "api/v2/countries"; under "en"
        /// it becomes "api/en/v2/countries".
        /// </summary>
        public static string UrlPrefix => $"api{SetInternationalUrlPath}/v2/";
        public static string GetCountriesUrl => $"{UrlPrefix}countries";
        public static string GetCountriesLastModifiedUrl => $"{UrlPrefix}countries/lastmodified";
        public static string GetEmergencyInfoUrl => $"{UrlPrefix}emergencyinfo";
        public static string GetNewsItemsUrl => $"{UrlPrefix}newsitems";
        public static string GetWorldMapUrl => $"{UrlPrefix}worldmap";
        public static string GetCountryUrl => $"{UrlPrefix}country";
        public static string GetConversionDataUrl => $"{UrlPrefix}conversiondata";
        public static string GetMoreUrl => $"{UrlPrefix}more";

        public static string PhoneUri => "tel:";
        public static string EmailUri => "mailto:";
        public static string TwitterUri => "twitter:";
        public static string WhatsAppUri => "whatsapp:";
        public static string InstagramUri => "instagram:";

        public static ObfuscatedConst AppStoreId => new ObfuscatedConst(new byte[32], new byte[11]);
        public static ObfuscatedConst PlayStoreId => new ObfuscatedConst(new byte[32], new byte[35]);
        public static ObfuscatedConst JaltaZaPrivacyUrl => new ObfuscatedConst(new byte[32], new byte[42]);
        public static ObfuscatedConst JaltaZaAccessibilityUrl => new ObfuscatedConst(new byte[32], new byte[51]);

        public static ObfuscatedConst SyncfusionLicense = new ObfuscatedConst(new byte[32], new byte[88]);

        /// <summary>
        /// Builds a new pin set on every call, and BraroNixConfiguration calls it on each of its
        /// own reads. Two hosts are registered with one pin entry each. The pin argument is an
        /// array, so a host can be given more than one entry.
        /// </summary>
        private static PinConfiguration GetPinConfiguration()
        {
            var configuration = new PinConfiguration();

            configuration.AddPinningDomain(
                "fenvovel-app-cdn.content-host.example",
                new []
                {
                    "G0zqDxTgO39FHdydJFXg18kjBIlhB08R4jaSXKmE9mY="
                },
                    new DateTime(2024, 6, 29),
                    true);
            configuration.AddPinningDomain(
                "fenvovel-app-cdn-ota.content-host.example",
                new[]
                {
                    "zvt+wsg83YxIkt0APcRrVXz0CQ7Jnr5tKj6J5pzmiyw="
                },
                new DateTime(2024, 6, 29),
                true
            );

            return configuration;
        }
    }
}
