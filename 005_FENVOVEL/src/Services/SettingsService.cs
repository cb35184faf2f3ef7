/*
 * Stores app settings in the database as Setting rows, one row for each property, and exposes them
 * as typed properties. Each getter and setter passes its own property name as the row key through
 * CallerMemberName, so every read and write is a database call. A getter that finds no row inserts
 * its default value, so the first read saves that default. SetTheme and GetThemeType use the
 * stored theme together with the system theme.
 */
using System.Runtime.CompilerServices;
using BraroNix.Lifecycle;
using BraroNix.Logging;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using CommunityToolkit.Mvvm.Messaging;

namespace FENVOVEL.Services
{
    public class SettingsService : ISettingsService
    {
        private readonly IDatabaseService _databaseService;

        public SettingsService(IDatabaseService databaseService)
        {
            _databaseService = databaseService;
        }

        /// <summary>
        /// All properties use the same get/set pattern. The key is the property name, so renaming a
        /// property moves it to a new row, and its old value is no longer read.
        /// </summary>
        public Mns2LifecycleResponse? LifecycleResponseCache
        {
            get => GetSetting<Mns2LifecycleResponse?>();
            set => SetSetting(value);
        }

        public DateTime LifecycleLastShownInfoDateTime
        {
            get => GetSetting<DateTime>();
            set => SetSetting(value);
        }

        public string? LifecycleLastShownInfoMessageHash
        {
            // The nullable string settings default to an empty string, not null. A first read
            // therefore returns "".
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public bool IsFirstTimeSetupCompleted
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }

        public bool HasNotificationPopupBeenShown
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }

        public string? LegacyAppIdToUnsubscribe
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public bool IsNotificationPermissionsRequested
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }

        public bool IsNotificationsGenericEnabled
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }

        public bool IsNotificationFavoritesEnabled
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }

        public bool IsNotificationCountriesEnabled
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }

        public bool IsNativeNotificationPermissionRequestShown
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }

        public string? NotificationUserId
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public string CurrentWorldMapHtmlUrl
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public string CurrentWorldMapImageUrl
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public string? SavedFromCurrencyConversionItem
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public string? SavedToCurrencyConversionItem
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public string? SavedFromVolumeConversionItem
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public string? SavedToVolumeConversionItem
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public string? SavedFromWeightConversionItem
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public string? SavedToWeightConversionItem
        {
            get => GetSetting(string.Empty);
            set => SetSetting(value);
        }

        public bool IsAnalyticsEnabled
        {
            // Analytics is on by default, and the default is saved on the first read.
            get => GetSetting(true);
            set => SetSetting(value);
        }

        public bool AllFavoriteCountriesEnabled
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }

        public bool MainAppIconActive
        {
            get => GetSetting(true);
            set => SetSetting(value);
        }

        public ThemeType ThemeSelected
        {
            get => GetSetting(ThemeType.Default);
            set => SetSetting(value);
        }

        public PreferredLanguage CurrentPreferredLanguage
        {
            get => GetSetting(PreferredLanguage.System);
            set => SetSetting(value);
        }

        public string? UserSelectedLanguageCode
        {
            // No default is given, so the first read saves and returns null.
            get => GetSetting<string?>();
            set => SetSetting(value);
        }

        public bool IsFavoritesMigrated
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }
        
        public bool TestNotificationEnabled
        {
            get => GetSetting(false);
            set => SetSetting(value);
        }
        

        /// <summary>
        /// The stored ThemeSelected decides what happens, not only the argument. While the stored
        /// value is Default, a request for Dark or Light still follows the system theme, so callers
        /// must save ThemeSelected before calling. The UserAppTheme and the resource dictionary are
        /// changed together.
        /// </summary>
        public void SetTheme(ThemeType requestedTheme)
        {
            if (requestedTheme == ThemeType.Dark && ThemeSelected != ThemeType.Default)
            {
                Application.Current!.UserAppTheme = AppTheme.Dark;
                Application.Current.Resources = App.DarkTheme;
            }
            else if (requestedTheme == ThemeType.Light && ThemeSelected != ThemeType.Default)
            {
                Application.Current!.UserAppTheme = AppTheme.Light;
                Application.Current.Resources = App.LightTheme;
            }
            //Themetype is default
            else
            {
                Application.Current!.UserAppTheme = AppTheme.Unspecified;
                Application.Current.Resources = AppInfo.RequestedTheme == AppTheme.Dark
                    ? App.DarkTheme
                    : App.LightTheme;
            }

            // Sends the string "Setting" with the token "ThemeChanged". Only recipients registered
            // for string messages with that token receive it.
            WeakReferenceMessenger.Default.Send("Setting", "ThemeChanged");
        }

        /// <summary>
        /// Never returns Default. For example, a stored Default on a device in dark mode gives
        /// ThemeType.Dark.
        /// </summary>
        public ThemeType GetThemeType()
        {
            return ThemeSelected == ThemeType.Default
                ? AppInfo.RequestedTheme == AppTheme.Dark
                    ? ThemeType.Dark
                    : ThemeType.Light
                : ThemeSelected;
        }

        /// <summary>
        /// If there is no row, defaultValue is saved and then read back through the row, so the
        /// value returned always goes through SetValue and GetValue.
        /// </summary>
        private T? GetSetting<T>(T? defaultValue = default, [CallerMemberName] string settingKey = "")
        {
            T? value = default;

            Setting? setting = null;

            try
            {
                setting = _databaseService.GetItem<Setting>(settingKey);
            }
            catch (Exception e)
            {
                // A failed read is logged and handled as a missing row, so the default is inserted
                // below.
                Logging.Log(LogLevel.Error, $"Failed retrieving setting from database, with exception: {e.Message}");
            }

            if (setting == null)
            {
                setting = new Setting();
                setting.Id = settingKey;
                setting.SetValue(defaultValue);
                _databaseService.Insert(setting);
            }

            value = setting.GetValue<T>();

            return value;
        }

        /// <summary>
        /// InsertOrReplace writes the row whether or not it exists. Failures are logged, not
        /// thrown, so a failed write leaves the previous value in place.
        /// </summary>
        private void SetSetting<T>(T? value, [CallerMemberName] string settingKey = "")
        {
            var setting = new Setting();
            setting.Id = settingKey;
            setting.SetValue(value);

            try
            {
                _databaseService.InsertOrReplace(setting);
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed saving setting to database, with exception: {e.Message}");
            }
        }
    }
}
