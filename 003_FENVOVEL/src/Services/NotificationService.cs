/*
 * Handles push notification permission, topic registration and incoming notifications on top of
 * the static Notification API. Registration builds a topic list from settings and stored
 * notification-enabled countries, and sends it only once a notification token exists.
 * EnsureRegistrationAndTopics throttles that work using a timestamp kept in an instance field,
 * then may ask for OS permission and offer the app settings page. Incoming notifications first
 * clear the pending notification state in NotificationConstants, then either open a country's
 * travel advice or show a plain alert. Startup analytics count favorite and notification-enabled
 * countries from cached data.
 */
using System;
using FENVOVEL.Services.Interfaces;
using System.Threading.Tasks;
using BraroNix.Notification;
using FENVOVEL.Constants;
using FENVOVEL.Models.Database;
using BraroNix.Logging;
using FENVOVEL.Models.Data;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using Xamarin.Essentials;
using System.Collections.Generic;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Services
{
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Time of the last EnsureRegistrationAndTopics run that got past the throttle. It is null
        /// until the first run, so the first call always proceeds, and it lives per service
        /// instance.
        /// </summary>
        private DateTime? _lastEnsureRegistrationCheck;
        private readonly IDataService _dataService;
        private readonly INativeNotificationService _nativeNotificationService;
        private readonly ITranslationService _translationService;
        private readonly IDialogService _dialogService;
        private readonly IDatabaseService _databaseService;
        private readonly ISettingsService _settingsService;
        private readonly IAnalyticsService _analyticsService;

        public NotificationService(IDataService dataService,
                                   INativeNotificationService nativeNotificationService,
                                   ITranslationService translationService,
                                   IDialogService dialogService,
                                   IDatabaseService databaseService,
                                   ISettingsService settingsService,
                                   IAnalyticsService analyticsService)
        {
            _dataService = dataService;
            _nativeNotificationService = nativeNotificationService;
            _translationService = translationService;
            _dialogService = dialogService;
            _databaseService = databaseService;
            _settingsService = settingsService;
            _analyticsService = analyticsService;
        }

        /// <summary>
        /// The result comes straight from the native service. It reports the current OS permission
        /// state, not whether the app ever asked.
        /// </summary>
        public virtual Task<bool> IsNotificationPermissionsGrantedAsync()
        {
            return _nativeNotificationService.IsNotificationPermissionGrantedAsync();
        }

        /// <summary>
        /// Passes the target environment and app id from AppSettingsConstants to
        /// Notification.InitializeAsync.
        /// </summary>
        public async Task ConfigureBraroNixAsync()
        {
            await Notification.InitializeAsync(AppSettingsConstants.TargetEnvironment,
                                               (string)AppSettingsConstants.MnsAppId);
        }

        public async Task TrackAppStartupAsync()
        {
            // Startup events are sent only after RequestPermissionsAsync has set this flag at
            // least once.
            if (_settingsService.IsNotificationPermissionsRequested)
            {
                bool isNotificationPermissionsGranted = await IsNotificationPermissionsGrantedAsync();

                // Reads countries with RetrievalMode.CacheOnly. A null result or a null list
                // counts as 0.
                var favoritesResult = await _dataService.GetCountriesAsync(RetrievalMode.CacheOnly);
                var favorites = favoritesResult?.Result?.Where(x => x.IsFavorite).Count() ?? 0;

                _analyticsService.TrackEvent("Reisapp algemeen",
                                                "Actief gebruik favorieten",
                                                string.Format("Totaal {0} landen", favorites));

                // A second identical cache read, this time counting countries with
                // IsNotificationsEnabled set.
                var notificationEnabledCountriesResult = await _dataService.GetCountriesAsync(RetrievalMode.CacheOnly);
                var notificationEnabledCountries = notificationEnabledCountriesResult?.Result?.Where(x => x.IsNotificationsEnabled).Count() ?? 0;

                // The event label depends on the OS permission state. With permission and 3
                // enabled countries, the label is "Wel notificaties met 3 landen".
                if (isNotificationPermissionsGranted)
                    _analyticsService.TrackEvent("Reisapp algemeen",
                                                 "Actief gebruik meldingen",
                                                 string.Format("Wel notificaties met {0} landen", notificationEnabledCountries));
                else
                    _analyticsService.TrackEvent("Reisapp algemeen",
                                                 "Actief gebruik meldingen",
                                                 string.Format("Geen notificaties toestemming", notificationEnabledCountries));
            }
        }

        /// <summary>
        /// Both settings flags are set after the native prompt returns, whatever the user chose.
        /// TrackAppStartupAsync and EnsureRegistrationAndTopics read these flags later.
        /// </summary>
        public virtual async Task<bool> RequestPermissionsAsync()
        {
            bool isGranted = await _nativeNotificationService.RequestPermissionsAsync();
            _settingsService.IsNotificationPermissionsRequested = true;
            _settingsService.IsNativeNotificationPermissionRequestShown = true;

            return isGranted;
        }
        /// <summary>
        /// Returns false without contacting the service when the token is null or empty. Otherwise
        /// it returns Notification.RegisterAsync's result, and each call sends the whole current
        /// topic list.
        /// </summary>
        public virtual async Task<bool> RegisterAsync()
        {
            List<string> notificationTopics = await GetNotificationEnabledCountryTopics();

            bool registered = !string.IsNullOrEmpty(Notification.NotificationToken);

            if (registered)
            {
                // Notification token is an internal string which is only set after
                // XC.Notification is initialized and succesfully registered to native notification service.
                registered = await Notification.RegisterAsync(topics: notificationTopics);
            }
            return registered;
        }

        /// <summary>
        /// Stores the flag for the given type, then re-registers so the topic list matches the new
        /// settings. Other enum values change no setting but still trigger re-registration, and the
        /// registration result is ignored.
        /// </summary>
        public async Task ToggleNotificationsEnabledAsync(NotificationType notificationType, bool isEnabled)
        {
            switch (notificationType)
            {
                case NotificationType.Generic:
                    _settingsService.IsNotificationsGenericEnabled = isEnabled;
                    break;
                case NotificationType.Country:
                    _settingsService.IsNotificationCountriesEnabled = isEnabled;
                    break;
            }
            await RegisterAsync();
        }

        public virtual async Task EnsureRegistrationAndTopics()
        {
            // A last check of null maps to the -1 sentinel, meaning never checked. With a 5-minute
            // retry and a last check 2 minutes ago, the method returns early; at 6 minutes it
            // proceeds.
            int retryInMinutes = AppSettingsConstants.RetryFailedNotificationRegistrationInMinutes;
            double minutesSinceLastCheck = (_lastEnsureRegistrationCheck != null ? (DateTime.UtcNow - (DateTime)_lastEnsureRegistrationCheck).TotalMinutes : -1);
            if (minutesSinceLastCheck != -1 && minutesSinceLastCheck < retryInMinutes)
            {
                return;
            }

            // The timestamp is set before registering, so a failed registration still waits out
            // the full interval before the next attempt.
            _lastEnsureRegistrationCheck = DateTime.UtcNow;

            // A failure is only logged, and the permission check below still runs.
            if (!await RegisterAsync())
            {
                Logging.Log(LogLevel.Warning, "Failed to register at MNS.");
            }

            // Asks for permission when either notification type is enabled, or when a token exists
            // and the native prompt was never shown. Because of the enabled flags, this can prompt
            // on every unthrottled run, and each denial shows the settings dialog.
            if (_settingsService.IsNotificationsGenericEnabled ||
                _settingsService.IsNotificationCountriesEnabled ||
                (!string.IsNullOrWhiteSpace(Notification.NotificationToken) &&
                  !_settingsService.IsNativeNotificationPermissionRequestShown))
            {
                if (!await RequestPermissionsAsync())
                {
                    await ShowPermissionNotGrantedAlertAsync();
                }
            }
        }

        /// <summary>
        /// The pending notification state is cleared first, even when all inputs turn out to be
        /// empty.
        /// </summary>
        public virtual async Task HandleNotificationAsync(string title, string message, IDictionary<string, string> parameters)
        {
            FENVOVEL.Constants.NotificationConstants.IsOpeningAppFromNotification = false;
            FENVOVEL.Constants.NotificationConstants.PendingNotificationTitle = null;
            FENVOVEL.Constants.NotificationConstants.PendingNotificationMessage = null;
            FENVOVEL.Constants.NotificationConstants.PendingNotificationParameters = null;

            // Nothing is shown when title and message are empty and parameters are null or empty.
            if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(message) || (parameters?.Any() ?? false))
            {
                // A title-only notification becomes a message with the translated generic title.
                // For example, title "Update" with an empty message gives message "Update" and
                // title Translate("Generic_Notification").
                if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(title))
                {
                    message = title;
                    title = string.Empty;
                }

                if (string.IsNullOrEmpty(title))
                {
                    title = _translationService.Translate("Generic_Notification");
                }

                // NOTE: Solely based on data or parameters (old pattern), check if notification is travelad notification type.
                int countryId = 0;
                // FirstOrDefault on a missing key yields a default pair whose Value is null.
                string countryIdString = parameters?.FirstOrDefault(x => x.Key == "countryId").Value;
                string countryNameString = parameters?.FirstOrDefault(x => x.Key == "normalizedName").Value;
                // Counts as travel advice when countryId parses as an int or normalizedName is
                // present. A failed parse leaves countryId at 0.
                bool isTraveladNotification = (!string.IsNullOrEmpty(countryIdString) && int.TryParse(countryIdString, out countryId)) ||
                                              !string.IsNullOrEmpty(countryNameString); // new; used for Instabase notifications

                CountrySummary country = null;
                string actionString = null;
                if (isTraveladNotification)
                {
                    // match desired country against available countries
                    var countriesResult = await _dataService.GetCountriesAsync(RetrievalMode.CacheFirst);
                    // Uses CacheFirst retrieval. A non-empty normalizedName takes precedence over
                    // the id: with countryId "12" and normalizedName "spanje", matching is by name
                    // only.
                    country = countriesResult?.Result?.FirstOrDefault(x => !string.IsNullOrEmpty(countryNameString) ? x.NormalizedName == countryNameString : x.Id == countryId);
                    actionString = _translationService.Translate("Notifications_Open_TravelAdvice");

                    string closeString = _translationService.Translate("Generic_Close");
                }

                // Navigates only when a matching country was found. A travel-ad notification with
                // no match falls back to the alert branch, just like a generic one.
                if (isTraveladNotification && country != null)
                {
                    // The countries service is resolved from App.Services at call time rather than
                    // through the constructor.
                    var countriesService = App.Services.GetRequiredService<ICountriesService>();

                    // Open travel advice page based on notification if country is found
                    await countriesService.NavigateToCountryTravelAdviceAsync(country.Id);

                    // Logged after navigation, with the message as the event action and the
                    // translated "open travel advice" text as the label.
                    _analyticsService.TrackEvent(
                        "Notificatie geopend",
                        message,
                        actionString);
                }
                else
                {
                    actionString = null;

                    await _dialogService.AlertAsync(
                        message,
                        title);
                }
            }
        }

        /// <summary>
        /// App settings open only when the user confirms. Cancelling does nothing.
        /// </summary>
        public virtual async Task ShowPermissionNotGrantedAlertAsync()
        {
            if (await _dialogService.ConfirmAsync(_translationService.Translate("Settings_Redirect_Notification_Message"),
                                                  _translationService.Translate("Settings_Redirect_Notification_Title"),
                                                  _translationService.Translate("Settings_Redirect_Notification_Ok"),
                                                  _translationService.Translate("Generic_Cancel")))
            {
                // Go directly to the app settings to allow user to enable notifications
                AppInfo.ShowSettingsUI();
            }
        }

        /// <summary>
        /// Builds the full topic list sent on every registration; the general topic is included
        /// when generic notifications are enabled.
        /// </summary>
        private async Task<List<string>> GetNotificationEnabledCountryTopics()
        {
            // Topics are added in this order: the test topic, the generic topic, then one topic
            // per enabled country. All settings off gives an empty list.
            var topics = new List<string>();
            bool isCountryLevelNotificationsEnabled = _settingsService.IsNotificationCountriesEnabled;

            if (_settingsService.TestNotificationEnabled)
            {
                topics.Add("generic_notifications_mcc");
            }
            if (_settingsService.IsNotificationsGenericEnabled)
            {
                topics.Add("generic_notifications");
            }

            if (isCountryLevelNotificationsEnabled)
            {
                // Loads every stored NotificationEnabledCountry row, passing a null argument. Ids
                // 4 and 9 become "favorite_country_4" and "favorite_country_9".
                var enabledCountries = await _databaseService.GetItemsAsync<NotificationEnabledCountry>(null);
                var countryIds = enabledCountries.Select(x => string.Format("favorite_country_{0}", x.CountryId)).ToList();
                if (countryIds.Any())
                {
                    topics.AddRange(countryIds);
                }
            }
            return topics;
        }
    }
}
