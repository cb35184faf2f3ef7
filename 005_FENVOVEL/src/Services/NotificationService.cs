/*
 * Manages push notifications on top of the static BraroNix Notification client. It asks for and
 * records permission, and it registers the device token with a list of topics built from settings
 * and stored country rows. It re-registers on a throttled schedule and handles incoming
 * notifications by opening a country's travel advice or by showing an alert. The settings flags
 * written here decide both which topics are sent and whether the permission prompt is shown again.
 * Startup analytics are reported only after permission has been requested once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FENVOVEL.Services.Interfaces;
using BraroNix.Logging;
using FENVOVEL.Constants;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using BraroNix.Notification;
using Microsoft.Extensions.DependencyInjection;
using Application = Microsoft.Maui.Controls.Application;

namespace FENVOVEL.Services;

public class NotificationService : INotificationService
{
    private readonly IDataService _dataService;
    private readonly INativeNotificationService _nativeNotificationService;
    private readonly ITranslationService _translationService;
    private readonly IDialogService _dialogService;
    private readonly IDatabaseService _databaseService;
    private readonly ISettingsService _settingsService;
    private readonly IAnalyticsService _analyticsService;

    /// <summary>
    /// Holds the time of the last EnsureRegistrationAndTopics pass that was not throttled. It is
    /// null until the first call, so the first call always proceeds.
    /// </summary>
    private DateTime? _lastEnsureRegistrationCheck;

    public NotificationService(
        IDataService dataService,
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

    public virtual Task<bool> IsNotificationPermissionsGrantedAsync()
    {
        return _nativeNotificationService.IsNotificationPermissionGrantedAsync();
    }

    /// <summary>
    /// Configures BraroNix for Notifications
    /// </summary>
    public async Task ConfigureBraroNixAsync()
    {
        // Initializes the static Notification client with the target environment and app id
        // constants. RegisterAsync and the token checks later use this client.
        await Notification.InitializeAsync(AppSettingsConstants.TargetEnvironment, AppSettingsConstants.MnsAppId,
            string.Empty, string.Empty);
    }

    public async Task TrackAppStartupAsync()
    {
        // Analytics are sent only once the user has been asked for permission. Both counts read
        // countries with RetrievalMode.CacheOnly, and a null response or result counts as 0.
        if (_settingsService.IsNotificationPermissionsRequested)
        {
            var isNotificationPermissionsGranted = await IsNotificationPermissionsGrantedAsync();

            var favorites = await _dataService.GetCountriesAsync(RetrievalMode.CacheOnly);
            // Example: if the cache holds 5 countries and 2 are favorites, the label becomes
            // "Totaal 2 landen".
            var countriesWithFavorites = favorites?.Result?.Count(x => x.IsFavorite) ?? 0;
            _analyticsService.TrackEvent("Reisapp algemeen", "Actief gebruik favorieten",
                string.Format("Totaal {0} landen", countriesWithFavorites));

            var notifications = await _dataService.GetCountriesAsync(RetrievalMode.CacheOnly);
            var countriesWithNotificationsEnabled = notifications?.Result?.Count(x => x.IsNotificationsEnabled) ?? 0;
            _analyticsService.TrackEvent("Reisapp algemeen", "Actief gebruik meldingen",
                string.Format(isNotificationPermissionsGranted ? "Wel notificaties met {0} landen" : "Geen notificaties toestemming",
                    countriesWithNotificationsEnabled));
        }
    }

    public virtual async Task<bool> RequestPermissionsAsync()
    {
        var response = await _nativeNotificationService.RequestPermissionsAsync();
        // Both flags are set whether or not permission was granted. EnsureRegistrationAndTopics
        // reads the shown flag to decide whether to prompt again.
        _settingsService.IsNotificationPermissionsRequested = true;
        _settingsService.IsNativeNotificationPermissionRequestShown = true;
        return response;
    }

    public virtual async Task<bool> RegisterAsync()
    {
        // The topics are built before the token check, so the database may be read even when
        // registration is skipped. With an empty token the && short-circuits and false is returned
        // without calling Notification.RegisterAsync.
        var topics = await GetNotificationEnabledCountryTopics();

        // No token == no registration..
        var isRegistered = !string.IsNullOrEmpty(Notification.NotificationToken) &&
                           await Notification.RegisterAsync(null, topics);
        return isRegistered;
    }

    public async Task ToggleNotificationsEnabledAsync(NotificationType notificationType, bool isEnabled)
    {
        // Any other NotificationType value changes no setting but still causes a re-registration.
        switch (notificationType)
        {
            case NotificationType.Generic:
                _settingsService.IsNotificationsGenericEnabled = isEnabled;
                break;
            case NotificationType.Country:
                _settingsService.IsNotificationCountriesEnabled = isEnabled;
                break;
        }

        // The registration result is discarded here.
        await RegisterAsync();
    }

    public virtual async Task EnsureRegistrationAndTopics()
    {
        var minEnsureRegistrationInMinutes = AppSettingsConstants.RetryFailedNotificationRegistrationInMinutes;
        // A value of -1 marks "never checked". Example: if the constant were 5 and the last pass
        // ran 3 minutes ago, the method returns. After 7 minutes it proceeds.
        var lastEnsureRegistrationInMinutes = _lastEnsureRegistrationCheck.HasValue
            ? (DateTime.UtcNow - _lastEnsureRegistrationCheck.Value).TotalMinutes
            : -1;

        if (lastEnsureRegistrationInMinutes != -1 && lastEnsureRegistrationInMinutes < minEnsureRegistrationInMinutes)
        {
            return;
        }

        // The timestamp is stored before registering, so a failed registration also waits the full
        // interval before the next attempt.
        _lastEnsureRegistrationCheck = DateTime.UtcNow;

        var succesfulResponse = await RegisterAsync();

        if (!succesfulResponse)
        {
            // A failure is only logged; the permission step below still runs.
            Logging.Log(LogLevel.Warning, "Failed to register at MNS.");
        }

        // The prompt runs while either notification option is on, on every unthrottled pass. It
        // also runs when a token exists but the native prompt has not been shown yet. That second
        // case stops once RequestPermissionsAsync sets the shown flag.
        if ((_settingsService.IsNotificationsGenericEnabled || _settingsService.IsNotificationCountriesEnabled)
            || (!string.IsNullOrWhiteSpace(Notification.NotificationToken)
                && !_settingsService.IsNativeNotificationPermissionRequestShown))
        {
            var notificationPermissionsEnabled = await RequestPermissionsAsync();

            if (!notificationPermissionsEnabled)
            {
                // A denial leads to a confirm dialog that offers to open the settings.
                await ShowPermissionNotGrantedAlertAsync();
            }
        }
    }

    public virtual async Task HandleNotificationAsync(string title, string message, IDictionary<string, string> parameters)
    {
        // Reset the pending notification values
        NotificationConstants.IsOpeningAppFromNotification = false;
        // The pending values are cleared first, on every path, including the branch below that
        // does nothing.
        NotificationConstants.PendingNotificationTitle = null;
        NotificationConstants.PendingNotificationMessage = null;
        NotificationConstants.PendingNotificationParameters = null;

        // When title, message and parameters are all empty, nothing is shown.
        if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(message) && !parameters.Any())
        {
            // Handle the application state where the mobile app didn't handle the notification. (app closed)
        }
        else
        {
            // Handling the application state where the mobile app (could be minimized or if the app was not previously handled).

            // Prepare the title and message.
            if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(title))
            {
                // Exchange the values because the message is the only one filled.
                message = title;
                // Example: title "Hello" with an empty message gives message "Hello". The empty
                // title is then replaced by the translated generic title below.
                title = string.Empty;
            }

            if (string.IsNullOrEmpty(title))
            {
                title = _translationService.Translate("Generic_Notification");
            }

            // Default we need to handle the notification by alerting the message and stop.
            var countryId = 0;
            // A missing key gives a default KeyValuePair whose Value is null, and a null
            // dictionary gives null through ?.
            var countryIdString = parameters?.FirstOrDefault(x => x.Key == "countryId").Value;
            var countryNameString = parameters?.FirstOrDefault(x => x.Key == "normalizedName").Value;

            // Is it a notification with country data?
            if (!string.IsNullOrEmpty(countryIdString) && int.TryParse(countryIdString, out countryId) ||
                !string.IsNullOrEmpty(countryNameString))
            {
                // && binds tighter than ||, so country handling starts when countryId parses as an
                // int or when normalizedName is present. A non-numeric countryId with no name goes
                // straight to the alert.
                var countriesResult = await _dataService.GetCountriesAsync(RetrievalMode.CacheFirst);

                // The name takes precedence over the id when present. Example: countryId "12" with
                // normalizedName "x" matches on "x" only. If no country matches, the alert below
                // is shown instead.
                var countryToNavigateTo = countriesResult?.Result?.FirstOrDefault(x => !string.IsNullOrEmpty(countryNameString) ? x.NormalizedName == countryNameString : x.Id == countryId );

                var analyticsNotificationActivationText = _translationService.Translate("Notifications_Open_TravelAdvice");
                var analyticsNotificationDismissText = _translationService.Translate("Generic_Close");
                // Go with the country window, but don't save the notification, lets react directly on the notification.
                if (countryToNavigateTo != null)
                {
                    // Open TravelAdvice
                    var countriesService = App.Services.GetRequiredService<ICountriesService>();
                    // The service is resolved from App.Services at call time. After navigating,
                    // the method returns, so no alert is shown.
                    await countriesService.NavigateToCountryTravelAdviceAsync(countryToNavigateTo.Id);
                    _analyticsService.TrackEvent("Notificatie geopend", message, analyticsNotificationActivationText);
                    // We are done with this notification.
                    return;
                }
            }

            // Normal notification
            await _dialogService.AlertAsync(message, title);
        }
    }

    public virtual async Task ShowPermissionNotGrantedAlertAsync()
    {
        var isGoToSettings = await _dialogService.ConfirmAsync(
            _translationService.Translate("Settings_Redirect_Notification_Message"),
            _translationService.Translate("Settings_Redirect_Notification_Title"),
            _translationService.Translate("Settings_Redirect_Notification_Ok"),
            _translationService.Translate("Generic_Cancel"), false);

        if (isGoToSettings)
        {
            // Opens the app's page in the system settings through MAUI AppInfo.
            AppInfo.ShowSettingsUI();
        }
    }

    private async Task<List<string>> GetNotificationEnabledCountryTopics()
    {
        // Topic order: the test topic when enabled, then the generic topic, then one topic per
        // stored NotificationEnabledCountry row. Example: with both flags on and rows for
        // CountryId 3 and 7, the list is ["generic_notifications_mcc", "generic_notifications",
        // "favorite_country_3", "favorite_country_7"]. The list is never empty.
        var topics = new List<string>();

        var isNotificationFavoritesEnabled = _settingsService.IsNotificationCountriesEnabled;
        var isMccTopicEnabled = _settingsService.TestNotificationEnabled;

        if (isMccTopicEnabled)
        {
            topics.Add("generic_notifications_mcc");
        }

        // Generic topic that is always registered
        topics.Add("generic_notifications");

        // Only the country flag is read here, so turning off the generic option does not remove
        // the generic topic.
        if (isNotificationFavoritesEnabled)
        {
            var favoriteCountries =
                await _databaseService.GetItemsAsync<NotificationEnabledCountry>();
            var favoriteTopics = favoriteCountries.Select(x => $"favorite_country_{x.CountryId}").ToList();

            if (favoriteTopics.Any())
            {
                topics.AddRange(favoriteTopics);
            }
        }

        return topics;
    }
}
