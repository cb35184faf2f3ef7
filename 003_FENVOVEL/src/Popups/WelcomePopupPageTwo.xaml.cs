/*
 * Shows a second welcome popup where the user picks generic and favorites notifications, both
 * starting on, with the popup bound to its own properties. Running NextCommand saves both choices
 * to the settings service, marks first-time setup complete, and requests notification permissions
 * if either option is on. It then starts registration through RunInBackground without awaiting it
 * and closes the popup. Any pending notification held in NotificationConstants is then passed to
 * the notification service.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BraroNix.Extensions;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Constants;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Markup;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Popups
{
    [XamlFilePath("Popups/WelcomePopupPageTwo.xaml")]
    public partial class WelcomePopupPageTwo : SfPopupLayout
    {
        public static readonly BindableProperty NotificationGenericEnabledProperty =
            BindableProperty.Create(nameof(NotificationGenericEnabled), typeof(bool), typeof(WelcomePopupPageTwo), false, BindingMode.OneWay);

        public static readonly BindableProperty NotificationFavoritesEnabledProperty =
            BindableProperty.Create(nameof(NotificationFavoritesEnabled), typeof(bool), typeof(WelcomePopupPageTwo), false, BindingMode.OneWay);

        private ICommand _nextCommand;

        private readonly INotificationService _notificationService;
        private readonly ISettingsService _settingsService;

        public WelcomePopupPageTwo()
        {
            InitializeComponent();

            // Both options start enabled, replacing the false defaults of the bindable properties,
            // so the setters see a change and raise it.
            NotificationGenericEnabled = true;
            NotificationFavoritesEnabled = true;
            NextCommand = new Command(Next);
            // GetRequiredService throws if either service is not registered in App.Services, so
            // the popup cannot be built without them.
            _settingsService = App.Services.GetRequiredService<ISettingsService>();
            _notificationService = App.Services.GetRequiredService<INotificationService>();

            // The popup is its own binding context, so the XAML binds straight to these properties
            // and to NextCommand.
            BindingContext = this;
        }

        public bool NotificationGenericEnabled
        {
            get => (bool)GetValue(NotificationGenericEnabledProperty);
            set
            {
                // Returning early on an unchanged value stops OnPropertyChanged from firing again
                // when a binding writes back the same value.
                if (NotificationGenericEnabled == value)
                {
                    return;
                }

                SetValue(NotificationGenericEnabledProperty, value);
                OnPropertyChanged(nameof(NotificationGenericEnabled));
            }
        }

        public bool NotificationFavoritesEnabled
        {
            get => (bool)GetValue(NotificationFavoritesEnabledProperty);
            set
            {
                if (NotificationFavoritesEnabled == value)
                {
                    return;
                }

                SetValue(NotificationFavoritesEnabledProperty, value);
                OnPropertyChanged(nameof(NotificationFavoritesEnabled));
            }
        }

        public ICommand NextCommand
        {
            get => _nextCommand;
            private set
            {
                // Equals also compares nulls, so the first assignment over a null field still
                // raises the change.
                if (Equals(_nextCommand, value))
                {
                    return;
                }

                _nextCommand = value;
                OnPropertyChanged(nameof(NextCommand));
            }
        }

        private void Next()
        {
            // Choices are saved before any permission request, so they are already stored if the
            // request throws.
            _settingsService.IsNotificationsGenericEnabled = NotificationGenericEnabled;
            _settingsService.IsNotificationFavoritesEnabled = NotificationFavoritesEnabled;
            _settingsService.IsFirstTimeSetupCompleted = true;

            // With both options off, no permission prompt is shown, but registration below still
            // runs.
            if (NotificationGenericEnabled || NotificationFavoritesEnabled)
            {
                _notificationService.RequestPermissions();
            }

            _notificationService.RegisterAsync().RunInBackground();

            IsOpen = false;

            // A pending notification is handled if either field is non-empty, so an empty title
            // with a message still goes through.
            if (!string.IsNullOrEmpty(NotificationConstants.PendingNotificationTitle) ||
                !string.IsNullOrEmpty(NotificationConstants.PendingNotificationMessage))
            {
                string pendingTitle = NotificationConstants.PendingNotificationTitle;
                string pendingMessage = NotificationConstants.PendingNotificationMessage;
                IDictionary<string, string> pendingParams = NotificationConstants.PendingNotificationParameters;

                _notificationService.HandleNotificationAsync(pendingTitle, pendingMessage, pendingParams).RunInBackground();
            }
        }
    }
}
