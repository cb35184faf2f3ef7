/*
 * Stores app settings as key-value rows in the database and applies the chosen theme. No property
 * passes a key, so CallerMemberName makes the property's own name the row id; renaming a property
 * makes it read a different row, and the old stored value is no longer found. GetSetting reads the
 * row, and when there is none or the read fails it inserts a row holding the default and returns
 * that value, so the first read of a setting also writes it. SetSetting replaces the whole row.
 * SetTheme and GetThemeType combine the stored ThemeSelected with the device's theme.
 */
using System;
using System.Runtime.CompilerServices;
using BraroNix.Lifecycle;
using BraroNix.Logging;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FENVOVEL.Services
{
    public class SettingsService : ISettingsService
    {
        private readonly IDatabaseService _databaseService;

        public SettingsService(IDatabaseService databaseService)
        {
            this._databaseService = databaseService;
        }

        /// <inheritdoc/>
        public Mns2LifecycleResponse LifecycleResponseCache
        {
            // With no argument, GetSetting uses default(T) as the value written and returned on
            // the first read.
            get { return this.GetSetting<Mns2LifecycleResponse>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public DateTime LifecycleLastShownInfoDateTime
        {
            // Reads as DateTime.MinValue, the default for DateTime, until a value is stored.
            get { return this.GetSetting<DateTime>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string LifecycleLastShownInfoMessageHash
        {
            // String settings read with string.Empty default to an empty string rather than null.
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool IsFirstTimeSetupCompleted
        {
            // Bool settings read without an argument are false until set.
            get { return this.GetSetting<bool>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool HasNotificationPopupBeenShown
        {
            get { return this.GetSetting<bool>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string LegacyAppIdToUnsubscribe
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool IsNotificationPermissionsRequested
        {
            get { return this.GetSetting<bool>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool IsNotificationsGenericEnabled
        {
            get { return this.GetSetting<bool>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool IsNotificationFavoritesEnabled
        {
            get { return this.GetSetting<bool>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool IsNotificationCountriesEnabled
        {
            get { return this.GetSetting<bool>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool IsNativeNotificationPermissionRequestShown
        {
            get { return this.GetSetting<bool>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string NotificationUserId
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string CurrentWorldMapHtmlUrl
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string CurrentWorldMapImageUrl
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string SavedFromCurrencyConversionItem
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string SavedToCurrencyConversionItem
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string SavedFromVolumeConversionItem
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string SavedToVolumeConversionItem
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string SavedFromWeightConversionItem
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string SavedToWeightConversionItem
        {
            get { return this.GetSetting(string.Empty); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool IsAnalyticsEnabled
        {
            // Analytics count as enabled until turned off, because the first read writes true.
            get { return this.GetSetting(true); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool AllFavoriteCountriesEnabled
        {
            get { return this.GetSetting(false); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool MainAppIconActive
        {
            // Defaults to true on first read, unlike most of the bool settings above.
            get { return this.GetSetting(true); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public ThemeType ThemeSelected
        {
            // Default means "follow the device theme"; GetThemeType resolves it to Light or Dark.
            get { return this.GetSetting(ThemeType.Default); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public PreferredLanguage CurrentPreferredLanguage
        {
            get { return this.GetSetting(PreferredLanguage.System); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public string UserSelectedLanguageCode
        {
            // Unlike the other string settings, this one defaults to null.
            get { return this.GetSetting<string>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool IsFavoritesMigrated
        {
            get { return this.GetSetting<bool>(); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public bool TestNotificationEnabled
        {
            get { return this.GetSetting(false); }
            set { this.SetSetting(value); }
        }

        /// <inheritdoc/>
        public void SetTheme(ThemeType requestedTheme)
        {
            // An explicit Dark or Light request applies only while the stored choice is not
            // Default; e.g. requestedTheme Dark with ThemeSelected Default falls to the last
            // branch and follows the device.
            if (requestedTheme == ThemeType.Dark && this.ThemeSelected != ThemeType.Default)
            {
                Application.Current.UserAppTheme = OSAppTheme.Dark;
                Application.Current.Resources = App.DarkTheme;
            }
            else if (requestedTheme == ThemeType.Light && this.ThemeSelected != ThemeType.Default)
            {
                Application.Current.UserAppTheme = OSAppTheme.Light;
                Application.Current.Resources = App.LightTheme;
            }
            else
            {
                // Unspecified lets the platform follow the device, and the resource dictionary is
                // chosen to match the device's current theme.
                Application.Current.UserAppTheme = OSAppTheme.Unspecified;
                Application.Current.Resources = AppInfo.RequestedTheme == AppTheme.Dark ? App.DarkTheme : App.LightTheme;
            }

            // Sent after every call, whichever branch ran, with the string "Setting" as sender and
            // "ThemeChanged" as message; subscribers must use those exact values.
            MessagingCenter.Send("Setting", "ThemeChanged");
        }

        /// <inheritdoc/>
        public ThemeType GetThemeType()
        {
            if (this.ThemeSelected == ThemeType.Default)
            {
                // Only a device theme of Dark maps to Dark; Light and Unspecified both give Light.
                return AppInfo.RequestedTheme != AppTheme.Dark ? ThemeType.Light : ThemeType.Dark;
            }

            return this.ThemeSelected;
        }

        /// <summary>
        /// settingKey is filled in with the calling property's name, so callers pass at most the
        /// default value.
        /// </summary>
        private T GetSetting<T>(T defaultValue = default, [CallerMemberName] string settingKey = "")
        {
            Setting setting = null;
            try
            {
                // A failed read is logged and then treated like a missing row.
                setting = this._databaseService.GetItem<Setting>(settingKey);
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed retrieving setting from database, with exception: {e.Message}");
            }

            if (setting == null)
            {
                setting = new Setting { Id = settingKey };
                setting.SetValue(defaultValue);
                // Persists the default so later reads find the row; this insert sits outside the
                // try, so its exceptions reach the property's caller.
                this._databaseService.Insert(setting);
            }

            return setting.GetValue<T>();
        }

        private void SetSetting<T>(T value, [CallerMemberName] string settingKey = "")
        {
            // Builds a new Setting without reading the old one; InsertOrReplace overwrites any row
            // with this id, and a failed write is only logged, so the caller is not told.
            Setting setting = new Setting { Id = settingKey };
            setting.SetValue(value);

            try
            {
                this._databaseService.InsertOrReplace(setting);
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed saving setting to database, with exception: {e.Message}");
            }
        }
    }
}
