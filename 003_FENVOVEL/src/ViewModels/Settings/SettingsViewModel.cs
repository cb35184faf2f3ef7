/*
 * View model for the Settings screen. Its switches read SettingsService, and their setters start
 * service calls in the background instead of storing values themselves. The country-notification
 * switch also depends on notification permission, which is checked each time the view appears.
 * ToggleNotificationRegistrationAsync ignores changes until that first check has finished. Prepare
 * sets the title and commands and subscribes to messages that refresh the language and theme
 * labels.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Extensions;
using BraroNix.Forms.Command;
using BraroNix.Logging;
using FENVOVEL.Models.Enums;
using FENVOVEL.Resources;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels.Base;
using FENVOVEL.ViewModels.Tab_More.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FENVOVEL.ViewModels.Settings
{
    public class SettingsViewModel : BaseViewModel
    {
        private readonly ICountriesService _countriesService;
        private readonly INotificationService _notificationService;
        private readonly IPreferredLanguageService _preferredLanguageService;

        /// <summary>
        /// Becomes true after the first permission check. Until then, notification toggles are
        /// ignored.
        /// </summary>
        private bool _isInitialized;
        
        private bool _isNotificationPermissionGranted;

        private ICommand _chooseThemePressedCommand;
        private ICommand _toggleNotificationGenericCommand;
        private ICommand _toggleNotificationFavoritesCommand;
        private ICommand _choosePreferredLanguagePressedCommand;

        public SettingsViewModel(ICountriesService countriesService, INotificationService notificationService, IPreferredLanguageService preferredLanguageService)
        {
            _countriesService = countriesService;
            _notificationService = notificationService;
            _preferredLanguageService = preferredLanguageService;
        }

        public bool NotificationsCountriesEnabled
        {
            // Reads true only when permission is granted and the setting is on. For example, with
            // the setting on but permission denied, it reads false.
            get => IsNotificationPermissionGranted && SettingsService.IsNotificationCountriesEnabled;
            set
            {
                if (NotificationsCountriesEnabled == value)
                    return;

                // The value is not stored here. Raising the change right away makes the binding
                // re-read the getter, and it is raised again when the background toggle finishes.
                ToggleNotificationRegistrationAsync(value, NotificationType.Country).RunInBackground();

                OnPropertyChanged(nameof(NotificationsCountriesEnabled));
            }
        }

        public bool IsNotificationPermissionGranted
        {
            get => _isNotificationPermissionGranted;
            private set
            {
                if (_isNotificationPermissionGranted == value)
                    return;

                _isNotificationPermissionGranted = value;
                // NotificationsCountriesEnabled is raised as well because its getter depends on
                // the permission flag.
                OnPropertyChanged(nameof(NotificationsCountriesEnabled));
                OnPropertyChanged(nameof(IsNotificationPermissionGranted));
            }
        }

        public bool StatisticsEnabled
        {
            get => SettingsService.IsAnalyticsEnabled;
            set
            {
                if (StatisticsEnabled == value)
                    return;

                // The setting is saved right away, without waiting for the analytics toggle that
                // runs in the background.
                AnalyticsService.ToggleAnalyticsAsync(value).RunInBackground();
                SettingsService.IsAnalyticsEnabled = value;

                OnPropertyChanged(nameof(StatisticsEnabled));
            }
        }

        public string ThemeSelectedText
        {
            get
            {
                var themeSelected = SettingsService.ThemeSelected;
                // Any theme other than Light or Dark, including the default value, shows the
                // default text.
                switch (themeSelected)
                {
                    case ThemeType.Light:
                        return Translate("Settings_Theme_Light");
                    case ThemeType.Dark:
                        return Translate("Settings_Theme_Dark");
                    default:
                        return Translate("Settings_Theme_Default");
                }
            }
        }

        public string CurrentPreferredLanguage
        {
            get
            {
                return _preferredLanguageService.CurrentCulture.NativeName;
            }
        }

        public bool AllNotificationsCountriesEnabled
        {
            get => SettingsService.AllFavoriteCountriesEnabled;
            set
            {
                if (AllNotificationsCountriesEnabled == value)
                    return;

                // The setting is not written here. The change raised below re-reads
                // SettingsService and shows whatever value it holds at that moment.
                if (value)
                    _countriesService.AddAllNotificationsAsync().RunInBackground();
                else
                    _countriesService.RemoveAllNotificationsAsync().RunInBackground();

                OnPropertyChanged(nameof(AllNotificationsCountriesEnabled));
            }
        }

        public ICommand ChooseThemePressedCommand
        {
            get => _chooseThemePressedCommand;
            set
            {
                if (Equals(_chooseThemePressedCommand, value))
                    return;

                _chooseThemePressedCommand = value;
                OnPropertyChanged(nameof(ChooseThemePressedCommand));
            }
        }

        public ICommand ToggleNotificationGenericCommand
        {
            get => _toggleNotificationGenericCommand;
            set
            {
                if (Equals(_toggleNotificationGenericCommand, value))
                    return;

                _toggleNotificationGenericCommand = value;
                OnPropertyChanged(nameof(ToggleNotificationGenericCommand));
            }
        }

        public ICommand ToggleNotificationFavoritesCommand
        {
            get => _toggleNotificationFavoritesCommand;
            set
            {
                if (Equals(_toggleNotificationFavoritesCommand, value))
                    return;

                _toggleNotificationFavoritesCommand = value;
                OnPropertyChanged(nameof(ToggleNotificationFavoritesCommand));
            }
        }

        public ICommand ChoosePreferredLanguagePressedCommand
        {
            get => _choosePreferredLanguagePressedCommand;
            set
            {
                if (Equals(_choosePreferredLanguagePressedCommand, value))
                    return;

                _choosePreferredLanguagePressedCommand = value;
                OnPropertyChanged(nameof(ChoosePreferredLanguagePressedCommand));
            }
        }

        public override void Prepare()
        {
            base.Prepare();
            Title = Translate("Settings_Title");
            AnalyticsPageName = "MR03";
            
            ChooseThemePressedCommand = new AsyncCommand(OpenChooseThemeAsync);
            ChoosePreferredLanguagePressedCommand = new AsyncCommand(OpenPreferredLanguageAsync);

            // Both handlers only re-raise a label property, so the displayed text is re-read from
            // the services.
            MessagingCenter.Subscribe<string>(this, nameof(EventKeys.SettingsChanged), (sender) =>
            {
                OnPropertyChanged(nameof(CurrentPreferredLanguage));
            });
            
            MessagingCenter.Subscribe<string>(this, "ThemeChanged", (sender) =>
            {
                OnPropertyChanged(nameof(ThemeSelectedText));
            });
        }

        /// <summary>
        /// Checks permission every time the view appears, so a permission change made while the
        /// view was hidden updates the switch.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            await CheckPermissionsAsync();
        }

        private async Task OpenChooseThemeAsync()
        {
            await NavigationService.NavigateAsync<ThemeAppViewModel>();
        }
        
        private async Task OpenPreferredLanguageAsync()
        {
            // On iOS this opens the native permissions page instead of the in-app language list.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                NativeService.OpenPermissionsPage();
            }
            else
            {
                await NavigationService.NavigateAsync<PreferredLanguageViewModel>();
            }
        }

        private async Task CheckPermissionsAsync()
        {
            IsNotificationPermissionGranted = await _notificationService.IsNotificationPermissionsGrantedAsync();

            _isInitialized = true;
        }

        /// <summary>
        /// Trace: if permission is granted, the toggle is applied under a loading indicator. If
        /// permission is missing and the user switches off, the method returns, because there is
        /// nothing to apply. If the user switches on without permission, permission is requested. A
        /// refusal shows an alert and skips the toggle. The final PropertyChanged then lets the
        /// switch fall back to the getter, so a refused request leaves it off.
        /// </summary>
        private async Task ToggleNotificationRegistrationAsync(bool toggleValue, NotificationType notificationType)
        {
            if (!_isInitialized)
                return;

            var notificationGranted = await _notificationService.IsNotificationPermissionsGrantedAsync();

            if (!notificationGranted)
            {
                if (!toggleValue)
                    return;

                notificationGranted = await _notificationService.RequestPermissionsAsync();
                IsNotificationPermissionGranted = notificationGranted;

                if (!notificationGranted)
                    await _notificationService.ShowPermissionNotGrantedAlertAsync();
            }

            if (notificationGranted)
            {
                // HideLoading comes after the catch, so the indicator is hidden even when the
                // toggle throws. Only the exception message is logged.
                DialogService.ShowLoading();
                try
                {
                    await _notificationService.ToggleNotificationsEnabledAsync(notificationType, toggleValue);
                }
                catch (Exception e)
                {
                    Logging.Log(LogLevel.Error, $"Failed toggling notifications to {toggleValue} for type {notificationType}, with exception: {e.Message}");
                }

                DialogService.HideLoading();
            }

            OnPropertyChanged(nameof(NotificationsCountriesEnabled));
        }
    }
}
