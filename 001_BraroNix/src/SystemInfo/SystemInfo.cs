#if !ANDROID
using System.Globalization;

namespace BraroNix.SystemInfo
{
    public enum Platform
    {
        Android,
        IOS
    }

    /// <summary>
    /// Device and app information outside Android, read from MAUI's platform features.
    /// </summary>
    public static class SystemInfo
    {
        public static Platform Platform => Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS ? Platform.IOS : Platform.Android;

        public static Version OsVersion => Microsoft.Maui.Devices.DeviceInfo.Version;

        public static string OsVersionString => Microsoft.Maui.Devices.DeviceInfo.VersionString;

        public static Version AppVersion => Microsoft.Maui.ApplicationModel.AppInfo.Version;

        public static string AppVersionString => Microsoft.Maui.ApplicationModel.AppInfo.VersionString;

        public static string AppBuild => Microsoft.Maui.ApplicationModel.AppInfo.BuildString;

        public static string AppName => Microsoft.Maui.ApplicationModel.AppInfo.Name;

        public static string Package => Microsoft.Maui.ApplicationModel.AppInfo.PackageName;

        /// <summary>
        /// No screen reader runs here.
        /// </summary>
        public static bool IsVoiceOver => false;

        public static string UserAgent => $"{Package}/{AppVersionString} ({Microsoft.Maui.Devices.DeviceInfo.DeviceType}; {Microsoft.Maui.Devices.DeviceInfo.Platform} {OsVersionString})";

        public static string StorageFolderPath => Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "Storage");

        public static CultureInfo? CurrentCultureInfo => CultureInfo.CurrentUICulture;

        /// <summary>
        /// No status bar here.
        /// </summary>
        public static Task<double> StatusBarHeightAsync() => Task.FromResult(0d);
    }
}
#endif
