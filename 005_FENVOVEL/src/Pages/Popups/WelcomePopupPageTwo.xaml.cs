/*
 * Shows a first-run popup where the user chooses country notifications and continues with a Next
 * command. Services are resolved from the app container in the constructor, and the popup binds to
 * itself. On Next, a permission request may stop the flow; otherwise settings are saved,
 * registration starts unawaited, the popup closes and any pending notification is replayed. When
 * VoiceOver is active, opening moves screen-reader focus to the title.
 */
using BraroNix.Extensions;
using CommunityToolkit.Maui.Views;
using FENVOVEL.Constants;
using FENVOVEL.Services.Interfaces;
using System.Windows.Input;

namespace FENVOVEL.Pages.Popups;

public partial class WelcomePopupPageTwo : Popup
{
    private readonly INotificationService _notificationService;
    private readonly ISettingsService _settingsService;
    private readonly IA11yService _a11YService;

    public WelcomePopupPageTwo()
    {
        InitializeComponent();

        // Set after InitializeComponent, so the toggle starts on although the bindable property
        // defaults to false.
        NotificationsCountriesEnabled = true;
        NextCommand = new Command(async () => await NextAsync());

        _settingsService = App.Services.GetRequiredService<ISettingsService>();
        _notificationService = App.Services.GetRequiredService<INotificationService>();
        _a11YService = App.Services.GetRequiredService<IA11yService>();

        // Binding to itself lets the XAML reach NextCommand and NotificationsCountriesEnabled
        // directly.
        BindingContext = this;
    }

    public ICommand NextCommand
    {
        get;
        private set;
    }

    /// <summary>
    /// TwoWay lets the toggle in the XAML write the user's choice back into this property.
    /// </summary>
    public static readonly BindableProperty NotificationsCountriesEnabledProperty = BindableProperty.Create(nameof(NotificationsCountriesEnabled), typeof(bool), typeof(WelcomePopupPageTwo), false, defaultBindingMode: BindingMode.TwoWay);
    public bool NotificationsCountriesEnabled
    {
        get => (bool)GetValue(NotificationsCountriesEnabledProperty);
        set => SetValue(NotificationsCountriesEnabledProperty, value);
    }

    private async Task NextAsync()
    {
        // If the user toggled notifications on, request permissions
        if (NotificationsCountriesEnabled)
        {
            bool notificationPermissionsGranted = await _notificationService.RequestPermissionsAsync();
            if (!notificationPermissionsGranted)
            {
                // Returning here writes no settings and keeps the popup open, so setup stays
                // incomplete and Next can be tried again.
                await _notificationService.ShowPermissionNotGrantedAlertAsync();
                return;
            }
        }

        _settingsService.IsNotificationCountriesEnabled = NotificationsCountriesEnabled;
        _settingsService.IsFirstTimeSetupCompleted = true;
        _settingsService.HasNotificationPopupBeenShown = true;

        ((Task)_notificationService.RegisterAsync()).RunInBackground();

        // Registration above is not awaited, so closing is not delayed by it.
        Close();

        // Check if there were any notifications that need to be shown
        if (!string.IsNullOrEmpty(NotificationConstants.PendingNotificationTitle) ||
                        !string.IsNullOrEmpty(NotificationConstants.PendingNotificationMessage))
        {
            // Either a non-empty title or message alone is enough to hand the pending notification
            // on.
            string title = NotificationConstants.PendingNotificationTitle;
            string message = NotificationConstants.PendingNotificationMessage;
            IDictionary<string, string?> parameters = NotificationConstants.PendingNotificationParameters;

            _notificationService.HandleNotificationAsync(title, message, parameters).RunInBackground();
        }
    }

    private void PopupLayout_Opened(object sender, EventArgs e)
    {
        // Exceptions from the accessibility calls are swallowed, so they cannot break opening the
        // popup.
        try
        {
            if (BraroNix.SystemInfo.SystemInfo.IsVoiceOver)
            {
                _a11YService.NotifyForNewPage();
                // A null handler passes null as the focus target.
                _a11YService.SetFocus(popUpTitle.Handler?.PlatformView);
            }
        }
        catch { }
    }
}
