using BraroNix.Analytics;
using BraroNix.Configuration;
using BraroNix.Forms.Configuration;
using BraroNix.Network;
using BraroNix.Security;

namespace FENVOVEL.Constants;

public static class AppSettingsConstants
{
    #region Effects

    /// <summary>
    /// Effect names must be prefixed with this group name when resolving effects by name.
    /// </summary>
    public const string EffectGroupName = "FENVOVEL.Effects";

    #endregion

    #region Settings

    /// <summary>
    /// These are preference keys. Changing one orphans the values users have already stored under
    /// the old key.
    /// </summary>
    public const string SystemNotificationsEnabled = "NotificationsEnabled";
    public const string AllFavoriteCountriesEnabled = "AllFavoriteCountriesEnabled";
    public const string StatisticsEnabled = "StatisticsEnabled";
    public const string MainAppIconActive = "MainAppIconActive";

    #endregion

    #region Configuration

    /// <summary>
    /// The local database is kept in this file. Renaming it leaves any existing data behind under
    /// the old name.
    /// </summary>
    public static string DatabaseFileName => "fenvovel-database.db";

    /// <summary>
    /// The target environment determines the server instance to which the messages are sent.
    /// </summary>
    public static TargetEnvironment TargetEnvironment => TargetEnvironment.DevelopmentTest;

    /// <summary>
    /// The ID of this app
    /// </summary>
    public static ObfuscatedConst MnsAppId => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// The url of your Matomo (Piwik) analytics server. If PiwikBaseUrl is null or empty, analytics is not tracked
    /// </summary>
    public static ObfuscatedConst PiwikUrl => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// The ID of your Matomo (Piwik) analytics server. If PiwikSiteId is null or empty, analytics is not tracked
    /// </summary>
    public static ObfuscatedConst PiwikId => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// Enable or disable request/response logging and Api exception log
    /// </summary>
    public static bool EnableTracing => false;

    /// <summary>
    /// For how much time should we not show the info pages again?
    /// </summary>
    public static int LifecycleDoNotShowInfoAgainWithinAmountOfDays => 1;

    /// <summary>
    /// Background refresh delay (in minutes)
    /// </summary>
    public static int BackgroundRefreshDelayInMinutes => 60;

    /// <summary>
    /// When (after a resume) should we send an event to analytics
    /// </summary>
    public static int AnalyticsResumeEventDelayInMinutes => 15;

    /// <summary>
    /// When registration for remote notifications failed at app startup, after how much time do we retry?
    /// </summary>
    public static int RetryFailedNotificationRegistrationInMinutes => 5;

    /// <summary>
    /// BraroNix.Forms configuration
    /// </summary>
    public static BraroNixFormsConfiguration BraroNixFormsConfiguration => new()
    {
    };

    /// <summary>
    /// BraroNix.Analytics configuration
    /// </summary>
    public static AnalyticsConfiguration AnalyticsConfiguration => new AnalyticsConfiguration
    {
        AndroidAppCenterId = (string)AppCenterAndroidId,
        IosAppCenterId = (string)AppCenterIosId,
        PiwikId = (string)PiwikId,
        PiwikUrl = (string)PiwikUrl
    };

    /// <summary>
    /// The target environment which should be used to register this device to the MNS server.
    /// </summary>
    public static TargetEnvironment MnsTargetEnvironment => TargetEnvironment;

    /// <summary>
    /// The password which is used to encrypt the locally stored database.
    /// </summary>
    public static ObfuscatedConst DatabaseEncryptionKey => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// The password which is used for the BraroNix internal storage
    /// </summary>
    public static ObfuscatedConst BraroNixInternalStoragePassword => new ObfuscatedConst(new byte[32], new byte[20]);

    /// <summary>
    /// AppCenter Android id voor App Center Analytics
    /// </summary>
    public static ObfuscatedConst AppCenterAndroidId => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// AppCenter IOS id voor App Center Analytics
    /// </summary>
    public static ObfuscatedConst AppCenterIosId => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// Syncfusion license key
    /// </summary>
    public static ObfuscatedConst SyncfusionLicenseKey => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    #endregion

    #region urls

    /// <summary>
    /// Culture "nl" maps to the root API path and every other language to "/en". This is read on
    /// each access, so a culture change affects the next URL built.
    /// </summary>
    private static string SetInternationalUrlPath => System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "nl" ? string.Empty : "/en";

    /// <summary>
    /// Prefix which is used for all relative urls, i.e. /v2
    /// </summary>
    public static string UrlPrefix => $"api{SetInternationalUrlPath}/v2/";

    /// <summary>
    /// Relative url which is used for getting Countries
    /// </summary>
    public static string GetCountriesUrl => UrlPrefix + "countries";

    /// <summary>
    /// Relative url which is used for getting LastModified of Countries
    /// </summary>
    public static string GetCountriesLastModifiedUrl => UrlPrefix + "countries/lastmodified";

    /// <summary>
    /// Relative url which is used for getting emergency info
    /// </summary>
    public static string GetEmergencyInfoUrl => UrlPrefix + "emergencyinfo";

    /// <summary>
    /// Relative url which is used for getting news items
    /// </summary>
    public static string GetNewsItemsUrl => UrlPrefix + "newsitems";

    /// <summary>
    /// Relative url which is used for getting world map
    /// </summary>
    public static string GetWorldMapUrl => UrlPrefix + "worldmap";

    /// <summary>
    /// Relative url which is used for getting Country
    /// </summary>
    public static string GetCountryUrl => UrlPrefix + "country";

    /// <summary>
    /// Relative url which is used for getting conversion data
    /// </summary>
    public static string GetConversionDataUrl => UrlPrefix + "conversiondata";

    /// <summary>
    /// Relative url which is used for getting more (contact, about, etc.)
    /// </summary>
    public static string GetMoreUrl => UrlPrefix + "more";

    /// <summary>
    /// Hyperlink deeplink schemes
    /// </summary>
    public static string PhoneUri => "tel:";

    public static string EmailUri => "mailto:";

    public static string TwitterUri => "twitter:";

    public static string WhatsAppUri => "whatsapp:";

    public static string InstagramUri => "instagram:";

    /// <summary>
    /// AppStore ID of the app
    /// </summary>
    public static ObfuscatedConst AppStoreId => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// PlayStore ID of the app
    /// </summary>
    public static ObfuscatedConst PlayStoreId => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// BZ privacy policy URL
    /// </summary>
    public static ObfuscatedConst JaltaZaPrivacyUrl => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    /// <summary>
    /// BZ accessibility URL
    /// </summary>
    public static ObfuscatedConst JaltaZaAccessibilityUrl => new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    #endregion

    #region PublicKeyPins

    /// <summary>
    /// HTTP Public Key Pinning (HPKP) Configuration
    /// Values must be base64 encoded SHA256 hashes of the Subject Public Key Information (SPKI)
    /// of each SSL certificate.
    /// </summary>
    public static PinConfiguration GetPinConfiguration()
    {
        // Each domain carries several SPKI hashes, so a connection still validates when the served
        // key matches any one of them. After the given date the pins for that domain stop
        // applying, so new hashes must be added before it passes.
        return new PinConfiguration()
            .AddPinningDomain("fenvovel-app-cdn.example",
                new[]
                {
                    "G0zqDxTgO39FHdydJFXg18kjBIlhB08R4jaSXKmE9mY=",
                    "yNgFD+LfvsVBAE6GbYTvQ4Hlcg+O/lpezL4rDw7xaBY=",
                    "fzf8B82u+r8Fimyxz+HG3rlqinVgIzlo4RvSBLa7kVg=",
                    "kzNpObIj7PazozWYvpGtefirgmaT+KxQzYJwCOyniWg=",
                }, new DateTime(2025, 5, 15), true)
            .AddPinningDomain("fenvovel-app-cdn-ota.example",
                new[]
                {
                    "zvt+wsg83YxIkt0APcRrVXz0CQ7Jnr5tKj6J5pzmiyw=",
                    "g9tW7jcrTcWGuF9DgashWNYk2WEaYioX5cvKsMTX9Kg=",
                    "fzf8B82u+r8Fimyxz+HG3rlqinVgIzlo4RvSBLa7kVg=",
                    "kzNpObIj7PazozWYvpGtefirgmaT+KxQzYJwCOyniWg=",
                }, new DateTime(2025, 5, 15), true);
    }

    #endregion

    /// <summary>
    /// These are mutable static fields rather than computed properties. The object is created once
    /// and shared, while the properties above build a fresh instance on every read.
    /// </summary>
    public static ObfuscatedConst BackendBaseUrl = new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });

    public static ObfuscatedConst FilesBaseUrl = new ObfuscatedConst(new byte[] { /* placeholder */ }, new byte[] { /* placeholder */ });
}
