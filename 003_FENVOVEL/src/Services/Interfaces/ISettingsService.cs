/*
 * Declares app settings as read-write properties: the cached Mns2LifecycleResponse and its last
 * shown info, setup and popup flags, notification permission and toggle flags, world map URLs,
 * saved conversion selections, language, analytics, app icon and theme.
 */
using System;
using BraroNix.Lifecycle;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Services.Interfaces
{
    public interface ISettingsService
    {
        Mns2LifecycleResponse LifecycleResponseCache { get; set; }
        /// <summary>
        /// The last shown lifecycle info is described by two properties, a DateTime and a message
        /// hash string.
        /// </summary>
        DateTime LifecycleLastShownInfoDateTime { get; set; }
        string LifecycleLastShownInfoMessageHash { get; set; }
        bool IsFirstTimeSetupCompleted { get; set; }
        bool HasNotificationPopupBeenShown { get; set; }
        string LegacyAppIdToUnsubscribe { get; set; }
        bool IsNotificationPermissionsRequested { get; set; }
        bool IsNotificationsGenericEnabled { get; set; }
        bool IsNotificationFavoritesEnabled { get; set; }
        bool IsNotificationCountriesEnabled { get; set; }
        bool IsNativeNotificationPermissionRequestShown { get; set; }
        string NotificationUserId { get; set; }
        string CurrentWorldMapHtmlUrl { get; set; }
        string CurrentWorldMapImageUrl { get; set; }
        /// <summary>
        /// Each ConversionType (currency, volume, weight) has its own From and To item, and all six
        /// are stored as strings.
        /// </summary>
        string SavedFromCurrencyConversionItem { get; set; }
        string SavedToCurrencyConversionItem { get; set; }
        string SavedFromVolumeConversionItem { get; set; }
        string SavedToVolumeConversionItem { get; set; }
        string SavedFromWeightConversionItem { get; set; }
        string SavedToWeightConversionItem { get; set; }
        PreferredLanguage CurrentPreferredLanguage { get; set; }
        bool IsAnalyticsEnabled { get; set; }
        bool AllFavoriteCountriesEnabled { get; set; }
        bool MainAppIconActive { get; set; }
        ThemeType ThemeSelected { get; set; }
        /// <summary>
        /// The theme can be reached in two ways, through the ThemeSelected property and through the
        /// SetTheme and GetThemeType methods.
        /// </summary>
        void SetTheme(ThemeType theme);
        ThemeType GetThemeType();
        /// <summary>
        /// This is a plain language code string, kept apart from the CurrentPreferredLanguage enum
        /// value.
        /// </summary>
        string UserSelectedLanguageCode { get; set; }
        bool IsFavoritesMigrated { get; set; }
        bool TestNotificationEnabled { get; set; }
    }
}
