/*
 * Android source of device, app and locale details. Each public property calls its private getter
 * on every read, so values are fresh each time. Culture is the exception and is cached by language
 * string. Activity and context reads go through BraroNix and need the SDK instance. Display and
 * status-bar reads return zeros when data is unavailable.
 */
using BraroNix.Logging;
using System.Globalization;
using System.Runtime.InteropServices;
using static Android.Util.Rational;
using static Java.Util.Concurrent.Flow;
using Platform = BraroNix.SystemInfo.Platform;

namespace BraroNix.SystemInfo
{
    public static class SystemInfo
    {
        /// <summary>
        /// Both biometric getters return this constant, so biometric support is reported as false.
        /// </summary>
        private const bool _biometricSupport = false;
        /// <summary>
        /// Together with the culture field below, this forms a one-entry cache that is reused only
        /// while the converted device language is unchanged.
        /// </summary>
        private static string _cachedPlatformLanguage;
        private static CultureInfo _cachedCultureInfo;
        /// <summary>
        /// The activity is held weakly inside BraroNix, so this can be null once the activity is
        /// collected.
        /// </summary>
        public static Android.App.Activity? CurrentActivity => BraroNix.CurrentActivity;

        /// <summary>
        /// When no activity is alive, this falls back to the application context.
        /// </summary>
        public static Android.Content.Context CurrentContext => BraroNix.CurrentContext;

        private static Platform GetPlatform() => Platform.Android;

        private static Version GetOsVersion() => Microsoft.Maui.Devices.DeviceInfo.Version;

        private static string GetOsVersionString() => Microsoft.Maui.Devices.DeviceInfo.VersionString;

        private static Version GetAppVersion()
        {
            string versionString = GetAppVersionString();
            // Att: Version requires at least a 2-part version string. Hence why ".0" is added.
            versionString = versionString.Contains('.') ? versionString : $"{versionString}.0";
            // For example, "5" becomes "5.0" and parses. Text like "beta" becomes "beta.0", which
            // fails to parse and yields Version 0.0.
            if (Version.TryParse(versionString, out var version) is false)
            {
                return new();
            }
            return version;
        }

        private static string GetAppVersionString() => Microsoft.Maui.ApplicationModel.AppInfo.VersionString;

        private static string GetAppBuild() => Microsoft.Maui.ApplicationModel.AppInfo.BuildString;

        private static string GetModel() => Microsoft.Maui.Devices.DeviceInfo.Model;

        private static string GetManufacturer() => Android.OS.Build.Manufacturer;
        /// <summary>
        /// A substring check on the lower-cased model, so an emulator whose model lacks "emulator"
        /// reports false.
        /// </summary>
        private static bool GetIsSimulator() => GetModel().ToLower().Contains("emulator");
        /// <summary>
        /// Reads touch exploration from the accessibility service through CurrentContext.
        /// </summary>
        private static bool GetIsVoiceOver() => ((Android.Views.Accessibility.AccessibilityManager)CurrentContext.GetSystemService(Android.Content.Context.AccessibilityService)).IsTouchExplorationEnabled;
        private static bool GetIsFaceIDSupported() => _biometricSupport;
        private static bool GetIsFingerPrintSupported() => _biometricSupport;

        private static string GetPackage() => Android.App.Application.Context.PackageName;

        private static Tuple<double, double> GetScreenWidthHeight()
        {
            try
            {
                // The tuple holds width first, then height, as the property name states.
                return new Tuple<double, double>(Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Width, Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Height);
            }
            catch(Exception ex)
            {
                Logging.Logging.Log(LogLevel.Error, $"Failed retrieving the device display width and height with exception: {ex.Message}");
            }
            // (0, 0) means the display size could not be read.
            return new Tuple<double, double>(0, 0);
        }

        private static string GetPlatformLanguage()
        {
            // Java locales use underscores: "en_US" becomes "en-US". A null locale gives null,
            // which GetCurrentCultureInfo replaces with "en".
            return Java.Util.Locale.Default?.ToString().Replace("_", "-");
        }

        private static Task<double> GetStatusBarHeightAsync()
        {
            var result = 0.0f;
            // GetIdentifier returns 0 when the resource is missing, which keeps the result at 0.
            var statusBarHeightResourceId = CurrentContext.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            // Density comes only from the activity; with no activity it is null and the height
            // stays 0.
            var density = (CurrentActivity as Android.Content.Context)?.Resources?.DisplayMetrics?.Density;
            if (statusBarHeightResourceId > 0 && density > 0)
            {
                // Pixels divided by density give density-independent units; for example, 72 px at
                // density 3 gives 24.
                result = CurrentContext.Resources.GetDimensionPixelSize(statusBarHeightResourceId) / density.Value;
            }
            return Task.FromResult<double>(result);
        }

        /// <summary>
        /// A height of 24 reports no notch and 28 reports a notch. A height of 0 from a failed read
        /// also reports no notch.
        /// </summary>
        private static async Task<bool> GetHasNotchAsync() => (await GetStatusBarHeightAsync()) > 25;

        public static Platform Platform => GetPlatform();

        public static System.Version OsVersion => GetOsVersion();

        public static string OsVersionString => GetOsVersionString();

        public static System.Version AppVersion => GetAppVersion();

        public static string AppVersionString => GetAppVersionString();

        public static string AppBuild => GetAppBuild();

        public static string Model => GetModel();

        public static string Manufacturer => GetManufacturer();

        public static bool IsSimulator => GetIsSimulator();

        public static bool IsVoiceOver => GetIsVoiceOver();

        public static bool IsFaceIDSupported => GetIsFaceIDSupported();

        public static bool IsFingerPrintSupported => GetIsFingerPrintSupported();

        /// <summary>
        /// Follows the pattern package/appVersion (deviceType; platform osVersion).
        /// </summary>
        public static string UserAgent => $"{Microsoft.Maui.ApplicationModel.AppInfo.PackageName}/{AppVersionString} ({Microsoft.Maui.Devices.DeviceInfo.DeviceType}; {Microsoft.Maui.Devices.DeviceInfo.Platform} {Microsoft.Maui.Devices.DeviceInfo.VersionString})";

        public static string AppName => Microsoft.Maui.ApplicationModel.AppInfo.Name;

        public static string Package => GetPackage();

        /// <summary>
        /// BraroNixInstance creates this folder when it is missing and keeps its database there.
        /// </summary>
        public static string StorageFolderPath => Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "Storage");

        public static Tuple<double, double> ScreenWidthHeight => GetScreenWidthHeight();
        
        public static CultureInfo? CurrentCultureInfo => GetCurrentCultureInfo();

        public static async Task<double> StatusBarHeightAsync() => await GetStatusBarHeightAsync();

        public static async Task<bool> HasNotchAsync() => await GetHasNotchAsync();

        private static CultureInfo? GetCurrentCultureInfo()
        {
            var platformLanguage = GetPlatformLanguage() ?? "en";
            // Convert inconvertible language ids
            platformLanguage = ConvertInvalidIds(platformLanguage);

            // Return cache if possible
            if (_cachedPlatformLanguage == platformLanguage && _cachedCultureInfo != null)
            {
                // The cache key is the converted language string, so a changed device language
                // builds a new CultureInfo on the next read.
                return _cachedCultureInfo;
            }

            CultureInfo cultureInfo;
            try
            {
                cultureInfo = new CultureInfo(platformLanguage);
            }
            catch (CultureNotFoundException ex)
            {
                try
                {
                    // Some day the culture selected in the device settings won't be available by the currently running version of the framework
                    // Try to load the parent culture, i.e. 'fr' for 'fr-BG'
                    var parentCultureInfo = platformLanguage.Replace("_", "-");
                    // For example, "fr-BG" becomes "fr". A string without a hyphen after its first
                    // character is used unchanged.
                    parentCultureInfo = parentCultureInfo.IndexOf("-", StringComparison.Ordinal) > 0 ? parentCultureInfo.Split('-')[0] : parentCultureInfo;
                    
                    Logging.Logging.Log(LogLevel.Info, $"{platformLanguage} failed, trying {parentCultureInfo} ({ex.Message})");
                    
                    cultureInfo = new CultureInfo(parentCultureInfo);
                }
                catch (CultureNotFoundException parentEx)
                {
                    // Fine, just fallback to English
                    Logging.Logging.Log(LogLevel.Warning, $"{platformLanguage} couldn't be set, using 'en' ({parentEx.Message})");
                    
                    // English is the last fallback when both the full and parent cultures are
                    // unknown.
                    cultureInfo = new CultureInfo("en");
                }
            }

            // The cache stores the requested language with the culture actually built, so later
            // reads skip the failed lookups.
            _cachedCultureInfo = cultureInfo;
            _cachedPlatformLanguage = platformLanguage;
            return cultureInfo;
        }

        private static string ConvertInvalidIds(string platformLanguage)
        {
            // Runs before the cache check, so the mapped ID is both the cache key and the culture
            // requested; for example, "in-ID" is looked up as "id-ID".
            return platformLanguage switch
            {
                "ms-BN" or "ms-MY" or "ms-SG" => "ms",
                "in-ID" => "id-ID",
                "gsw-CH" => "de-CH",
                _ => platformLanguage,
            };
        }
    }
}
