/*
 * Backs the settings page. It exposes switches for country notifications, all favorite-country
 * notifications and analytics, labels for the chosen theme and language, and commands to open the
 * theme and language pages or show the push token. Prepare builds the commands and subscribes to
 * the SettingsChanged and ThemeChanged messages that refresh the labels. Each OnViewAppearing
 * rereads the notification permission, and the first such check sets _isInitialized.
 * Country-notification writes before that are ignored, and these setters start background work and
 * then raise change events so bindings reread the stored state.
 */
using System.Windows.Input;
using BraroNix.Extensions;
using BraroNix.Forms.Command;
using BraroNix.Logging;
using BraroNix.Notification;
using BraroNix.SystemInfo;
using Microsoft.Maui.ApplicationModel;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services;
using FENVOVEL.Utils;
using FENVOVEL.ViewModels.Base;
using FENVOVEL.ViewModels.Tab_More.Settings;
using FENVOVEL.Services.Interfaces;
using CommunityToolkit.Mvvm.Messaging;

namespace FENVOVEL.ViewModels.Settings;

public class SettingsViewModel : BaseViewModel {

    #region Fields

    private readonly IPreferredLanguageService _preferredLanguageService;
    private readonly IDialogService _dialogService;
    private readonly ICountriesService _countriesService;
    private readonly INotificationService _notificationService;

    /// <summary>
    /// Last known notification permission. It is written only through
    /// IsNotificationPermissionGranted so that dependent bindings are notified.
    /// </summary>
    private bool _isNotificationPermissionGranted;
    /// <summary>
    /// Set after the first permission check finishes. Until then
    /// ToggleNotificationRegistrationAsync returns at once without changing anything.
    /// </summary>
    private bool _isInitialized;
    private ICommand? _chooseThemePressedCommand;
    private ICommand? _toggleNotificationGenericCommand;
    private ICommand? _toggleNotificationFavoritesCommand;
    private ICommand? _choosePreferredLanguagePressedCommand;
    private ICommand? _showNativeTokenCommand;

    #endregion

    #region CTOR

    public SettingsViewModel(
        ICountriesService            countriesService, 
        INotificationService          notificationService, 
        IPreferredLanguageService preferredLanguageService,
        IDialogService               dialogService)
    {
        _countriesService          = countriesService;
        _notificationService       = notificationService;
        _preferredLanguageService = preferredLanguageService;
        _dialogService = dialogService;
    }

    #endregion

    #region AAP Properties

    /// <summary>
    /// Reads as on only when permission is granted and the setting is on. The setter stores nothing
    /// itself: it starts the toggle in the background, and the getter is reread once that work
    /// finishes.
    /// </summary>
    public bool NotificationsCountriesEnabled {
        get => IsNotificationPermissionGranted
               && SettingsService.IsNotificationCountriesEnabled;
        set => ToggleNotificationRegistrationAsync(value, NotificationType.Country)
            .RunInBackground();
    }

    public bool IsNotificationPermissionGranted {
        get => _isNotificationPermissionGranted;
        // Raises both properties because NotificationsCountriesEnabled is derived from this value.
        private set {
            _isNotificationPermissionGranted = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(NotificationsCountriesEnabled));
        }
    }

    public bool StatisticsEnabled {
        get => SettingsService.IsAnalyticsEnabled;
        // The service call runs in the background while the setting is written at once, so the
        // getter shows the new value before the call completes.
        set {
            AnalyticsService.ToggleAnalyticsAsync(value).RunInBackground();
            SettingsService.IsAnalyticsEnabled = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Any ThemeType value other than Dark or Light shows the default label.
    /// </summary>
    public string ThemeSelectedText => SettingsService.ThemeSelected switch {
        ThemeType.Dark  => Translate("Settings_Theme_Dark"),
        ThemeType.Light => Translate("Settings_Theme_Light"),
        _               => Translate("Settings_Theme_Default")
    };

    /// <summary>
    /// NativeName is the culture's name in its own language, for example "Nederlands (Nederland)"
    /// for nl-NL. The label is refreshed on the SettingsChanged message.
    /// </summary>
    public string CurrentPreferredLanguage => _preferredLanguageService.CurrentCulture.NativeName;

    public bool AllNotificationsCountriesEnabled {
        get => SettingsService.AllFavoriteCountriesEnabled;
        set {
            // As in 003: the two-way binding writes the value it has just read back when the page
            // is built, which must not add or remove all notifications again.
            if (AllNotificationsCountriesEnabled == value)
                return;

            // Adding or removing runs in the background, and the setter does not write
            // AllFavoriteCountriesEnabled itself. The getter therefore reports whatever the
            // settings service holds.
            if (value) {
                _countriesService.AddAllNotificationsAsync().RunInBackground();
            } else {
                _countriesService.RemoveAllNotificationsAsync().RunInBackground();
            }

            OnPropertyChanged();
        }
    }

    public bool IsDeveloperBuild => false;
    // Read by the page's bindings as it is built; a notification component that is not initialized
    // throws on reading, so it reads as not registered.
    public bool IsRegisteredForNotificationsNative => Notification.IsInitialized && !string.IsNullOrEmpty(Notification.NotificationToken);
    /// <summary>
    /// Uses the same guard as the property above and reports the notification component's own
    /// registration flag.
    /// </summary>
    public bool IsRegisteredForNotificationsMns => Notification.IsInitialized && Notification.IsRegistered;

    #endregion

    #region Commands

    /// <summary>
    /// Set once in Prepare. The private setter raises a change so that a binding created before
    /// Prepare picks up the command.
    /// </summary>
    public ICommand? ChooseThemePressedCommand {
        get => _chooseThemePressedCommand;
        private set {
            _chooseThemePressedCommand = value;
            OnPropertyChanged();
        }
    }
    public ICommand? ToggleNotificationGenericCommand {
        get => _toggleNotificationGenericCommand;
        private set {
            _toggleNotificationGenericCommand = value;
            OnPropertyChanged();
        }
    }
    public ICommand? ToggleNotificationFavoritesCommand {
        get => _toggleNotificationFavoritesCommand;
        private set {
            _toggleNotificationFavoritesCommand = value;
            OnPropertyChanged();
        }
    }
    public ICommand? ChoosePreferredLanguagePressedCommand {
        get => _choosePreferredLanguagePressedCommand;
        private set {
            _choosePreferredLanguagePressedCommand = value;
            OnPropertyChanged();
        }
    }
    public ICommand? ShowNativeTokenCommand {
        get => _showNativeTokenCommand;
        private set {
            _showNativeTokenCommand = value;
            OnPropertyChanged();
        }
    }
    #endregion

    #region Methods AAP

    /// <summary>
    /// Must run before the page uses the commands. The messenger rejects a second registration of
    /// the same recipient, message type and token, so Prepare is meant to run once per instance.
    /// </summary>
    public override void Prepare()
    {
        base.Prepare();
        Title = Translate("Settings_Title");
        AnalyticsPageName     = "MR03";

        ChooseThemePressedCommand = new AsyncCommand(OpenChooseThemeAsync);
        ChoosePreferredLanguagePressedCommand = new AsyncCommand(OpenPreferredLanguageAsync);

        // Without a token only an alert is shown. With one, the token is copied to the clipboard
        // and also shown in the alert.
        ShowNativeTokenCommand = new AsyncCommand(async () =>
        {
            if (string.IsNullOrEmpty(Notification.NotificationToken))
            {
                await _dialogService.AlertAsync("Geen Firebase/APNS push token gevonden.", "Notificatie");
                return;
            }
            await Clipboard.SetTextAsync(Notification.NotificationToken);
            await _dialogService.AlertAsync($"Firebase/APNS push token gevonden en naar het klembord gekopieerd: '{Notification.NotificationToken}'.", "Notificatie");
        });

        // The message payload and sender are ignored, and a message only makes the label reread
        // its value. The weak messenger does not keep this view model alive.
        WeakReferenceMessenger.Default.Register<string, string>(this, "SettingsChanged", (_, sender) => OnPropertyChanged(nameof(CurrentPreferredLanguage)));
        WeakReferenceMessenger.Default.Register<string, string>(this, "ThemeChanged", (_, sender) => OnPropertyChanged(nameof(ThemeSelectedText)));
    }

    /// <summary>
    /// The method is async void because the override returns void, so an exception from the
    /// permission check is not returned to the caller.
    /// </summary>
    public override async void OnViewAppearing()
    {
        base.OnViewAppearing();
        await CheckPermissionsAsync();
        // Needed to trigger some binding updates (that can change after permissions are checked)
        OnPropertyChanged(nameof(IsRegisteredForNotificationsNative));
        OnPropertyChanged(nameof(IsRegisteredForNotificationsMns));
    }

    #endregion

    #region Navigation Methods

    private async Task OpenChooseThemeAsync()
    {
        await NavigationService.NavigateAsync<ThemeAppViewModel>(NavigationType.Push);
    }

    private async Task OpenPreferredLanguageAsync()
    {
        if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
        {
            // On iOS the user has to go to the phone's global settings page to change language
            NativeService.OpenPermissionsPage();
        }
        else
        {
            await NavigationService.NavigateAsync<PreferredLanguageViewModel>(NavigationType.Push);
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Each appearance refreshes the permission, and the first completion also opens the gate for
    /// the toggles.
    /// </summary>
    private async Task CheckPermissionsAsync()
    {
        IsNotificationPermissionGranted = await _notificationService.IsNotificationPermissionsGrantedAsync();
        _isInitialized             = true;
    }

    /// <summary>
    /// Before the first permission check nothing happens, not even change events. Without
    /// permission, switching off returns early, while switching on asks for permission and, if
    /// refused, shows an alert and skips the service call. With permission, the service call runs
    /// under a loading indicator. Every path past the early returns ends by raising change events,
    /// so the switches reread the real state; for example, a refused request leaves
    /// NotificationsCountriesEnabled reading false.
    /// </summary>
    private async Task ToggleNotificationRegistrationAsync(bool toggleValue, NotificationType notificationType)
    {
        if (!_isInitialized)
        {
            return;
        }

        bool notificationGranted = await _notificationService.IsNotificationPermissionsGrantedAsync();
        if (!notificationGranted)
        {
            if (!toggleValue)
            {
                return;
            }

            notificationGranted = await _notificationService.RequestPermissionsAsync();
            // Storing the result makes the NotificationsCountriesEnabled getter reflect a grant or
            // a refusal right away.
            IsNotificationPermissionGranted = notificationGranted;
            if (!notificationGranted)
            {
                await _notificationService.ShowPermissionNotGrantedAlertAsync();
            }
        }


        if (notificationGranted)
        {
            DialogService.ShowLoading();

            // Failures are logged and swallowed so that HideLoading always follows ShowLoading.
            try
            {
                await _notificationService.ToggleNotificationsEnabledAsync(notificationType, toggleValue);
            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error, $"Failed toggling notifications to {toggleValue} for type {notificationType}, with exception: {ex.Message}");
            }

            DialogService.HideLoading();
        }

        OnPropertyChanged(nameof(NotificationsCountriesEnabled));
        OnPropertyChanged(nameof(IsRegisteredForNotificationsNative));
        OnPropertyChanged(nameof(IsRegisteredForNotificationsMns));
    }

    #endregion
}
