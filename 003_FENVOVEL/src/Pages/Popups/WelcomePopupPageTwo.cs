/*
 * Shows a welcome popup that asks whether country notifications should be on and, on Next,
 * requests notification permission, saves the choice and setup flags to settings, starts
 * registration and closes. Services are resolved from App.Services in the constructor, and the
 * popup binds to itself. When VoiceOver is on, opening the popup moves accessibility focus to its
 * title label.
 */
using Syncfusion.XForms.PopupLayout;
using BraroNix;
using BraroNix.Extensions;
using BraroNix.SystemInfo;
using FENVOVEL.Constants;
using FENVOVEL.Services.Interfaces;
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Linq;
using System.Reflection;
using FENVOVEL.Controls;
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;
using System.CodeDom.Compiler;

namespace FENVOVEL.Pages.Popups
{
    public partial class WelcomePopupPageTwo : SfPopupLayout
    {
        /// <summary>
        /// Two-way binding lets a toggle bound to this property in the popup's markup write the
        /// user's choice back here.
        /// </summary>
        public static readonly BindableProperty NotificationsCountriesEnabledProperty =
            BindableProperty.Create(nameof(NotificationsCountriesEnabled), typeof(bool), typeof(WelcomePopupPageTwo), default(bool), BindingMode.TwoWay);

        private readonly INotificationService _notificationService;
        private readonly ISettingsService _settingsService;
        private readonly IA11yService _a11YService;

        public WelcomePopupPageTwo()
        {
            InitializeComponent();

            // The opt-in starts switched on, so Next asks for permission unless the user turns it
            // off.
            NotificationsCountriesEnabled = true;
            NextCommand = new Command(async () => await NextAsync());
            _settingsService = App.Services.GetRequiredService<ISettingsService>();
            _notificationService = App.Services.GetRequiredService<INotificationService>();
            _a11YService = App.Services.GetRequiredService<IA11yService>();
            // Binding to the popup itself lets markup reach NextCommand and
            // NotificationsCountriesEnabled directly.
            BindingContext = this;
        }

        ICommand _nextCommand;
        public ICommand NextCommand
        {
            get => _nextCommand;
            private set
            {
                if (Equals(_nextCommand, value))
                    return;

                _nextCommand = value;
                OnPropertyChanged();
            }
        }

        public bool NotificationsCountriesEnabled
        {
            get => (bool)GetValue(NotificationsCountriesEnabledProperty);
            set
            {
                if (NotificationsCountriesEnabled == value)
                    return;

                SetValue(NotificationsCountriesEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        private async Task NextAsync()
        {
            if (NotificationsCountriesEnabled)
            {
                // When permission is refused, the popup stays open and nothing is saved, so the
                // user can retry or switch the option off.
                if (!await _notificationService.RequestPermissionsAsync())
                {
                    await _notificationService.ShowPermissionNotGrantedAlertAsync();
                    return;
                }
            }
            _settingsService.IsNotificationCountriesEnabled = NotificationsCountriesEnabled;
            _settingsService.IsFirstTimeSetupCompleted = true;
            _settingsService.HasNotificationPopupBeenShown = true;
            // Registration is not awaited, so the popup closes without waiting for it.
            _notificationService.RegisterAsync().RunInBackground(false);
            IsOpen = false;
            // A title or a message alone is enough to treat the notification held in
            // NotificationConstants as pending; it is handed on only after the setup flags are
            // saved.
            if(!string.IsNullOrEmpty(NotificationConstants.PendingNotificationTitle) || !string.IsNullOrEmpty(NotificationConstants.PendingNotificationMessage))
            {
                var t = NotificationConstants.PendingNotificationTitle;
                var m = NotificationConstants.PendingNotificationMessage;
                var p = NotificationConstants.PendingNotificationParameters;
                _notificationService.HandleNotificationAsync(t, m, p).RunInBackground(false);
            }
        }

        private void SfPopupLayout_Opened(object sender, EventArgs e)
        {
            try
            {
                if (SystemInfo.IsVoiceOver)
                {
                    // Both lookups read Syncfusion members by name; if either is absent,
                    // FirstOrDefault yields null, the call throws, and the empty catch leaves
                    // focus unchanged.
                    var NativeObj = (GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name.Equals("NativeObject"))
                        .GetValue(this));
                    var popUpTitle = (NativeObj.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate"))
                        .GetValue(NativeObj) as Grid).FindByName<Label>("popUpTitle");
                    _a11YService.NotifyForNewPage();
                    _a11YService.SetFocus(popUpTitle);
                }
            }
            catch { };
        }
    }
}
