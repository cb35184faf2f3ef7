/*
 * View model for the About screen. The constructor wires one command per menu entry.
 * InitializeAsync and RefreshAsync load the about-app content blocks from DataService, and four of
 * the open commands pass the matching block to ContentBlockDetailViewModel, each with its own
 * analytics page name. The open-source entry navigates to OpenSourceViewModel instead. Taps on the
 * logo are counted so that each fifth tap flips the test-notification setting, and every tap
 * re-registers notifications.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Extensions;
using BraroNix.Forms.Command;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using FENVOVEL.Models;
using FENVOVEL.Models.Data;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Json;
using FENVOVEL.ViewModels.Base;
using Xamarin.Essentials;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.ViewModels.Settings
{
    public class AboutAppViewModel : BaseViewModel
    {
        private readonly INotificationService _notificationService;
        private readonly ISettingsService _settingsService;

        ICommand _safetyUsePressedCommand;
        ICommand _disclaimerPressedCommand;
        ICommand _openSourcePressedCommand;
        ICommand _privacyPressedCommand;
        ICommand _accessibilityPressedCommand;
        ICommand _logoCommand;

        ContentBlock _safetyUse;
        ContentBlock _disclaimer;
        ContentBlock _accessibility;
        ContentBlock _privacy;

        /// <summary>
        /// Counts logo taps since the last flip of the test-notification setting. It is reset to 0
        /// whenever it reaches 5.
        /// </summary>
        private int _logoTapCount;

        public AboutAppViewModel(INotificationService notificationService, ISettingsService settingsService)
        {
            Title = Translate("AboutApp_Title");
            AnalyticsPageName = "MR02";
            SafetyUsePressedCommand = new AsyncCommand(OpenSafetyUseAsync);
            DisclaimerPressedCommand = new AsyncCommand(OpenDisclaimerAsync);
            OpenSourcePressedCommand = new AsyncCommand(OpenOpenSourceAsync);
            PrivacyPressedCommand = new AsyncCommand(OpenPrivacyAsync);
            AccessibilityPressedCommand = new AsyncCommand(OpenAccessibilityAsync);
            LogoCommand = new AsyncCommand(EnableGenericNotificationsAsync);
            _notificationService = notificationService;
            _settingsService = settingsService;
        }

        public string AppName => SystemInfo.AppName;

        /// <summary>
        /// Concatenates the translated label, a space, the version string and the build in
        /// parentheses, for example "&lt;label&gt; 1.4.0 (57)".
        /// </summary>
        public string AppVersionAndBuild => Translate("AboutApp_Version_Label") +
            " " + SystemInfo.AppVersionString + " (" + SystemInfo.AppBuild + ")";

        public ICommand SafetyUsePressedCommand
        {
            get => _safetyUsePressedCommand;
            set
            {
                // Skips PropertyChanged when the same command instance is assigned again. The
                // other command setters in this class follow the same pattern.
                if (Equals(_safetyUsePressedCommand, value))
                    return;

                _safetyUsePressedCommand = value;
                OnPropertyChanged(nameof(SafetyUsePressedCommand));
            }
        }

        public ICommand DisclaimerPressedCommand
        {
            get => _disclaimerPressedCommand;
            set
            {
                if (Equals(_disclaimerPressedCommand, value))
                    return;

                _disclaimerPressedCommand = value;
                OnPropertyChanged(nameof(DisclaimerPressedCommand));
            }
        }

        public ICommand OpenSourcePressedCommand
        {
            get => _openSourcePressedCommand;
            set
            {
                if (Equals(_openSourcePressedCommand, value))
                    return;

                _openSourcePressedCommand = value;
                OnPropertyChanged(nameof(OpenSourcePressedCommand));
            }
        }

        public ICommand PrivacyPressedCommand
        {
            get => _privacyPressedCommand;
            set
            {
                if (Equals(_privacyPressedCommand, value))
                    return;

                _privacyPressedCommand = value;
                OnPropertyChanged(nameof(PrivacyPressedCommand));
            }
        }

        public ICommand AccessibilityPressedCommand
        {
            get => _accessibilityPressedCommand;
            set
            {
                if (Equals(_accessibilityPressedCommand, value))
                    return;

                _accessibilityPressedCommand = value;
                OnPropertyChanged(nameof(AccessibilityPressedCommand));
            }
        }

        public ICommand LogoCommand
        {
            get => _logoCommand;
            set
            {
                if (Equals(_logoCommand, value))
                    return;

                _logoCommand = value;
                OnPropertyChanged(nameof(LogoCommand));
            }
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            await LoadContentAsync(RetrievalMode.Default);
        }

        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();
            await LoadContentAsync(RetrievalMode.Default);
        }

        /// <summary>
        /// Picks each block by its lower-cased title containing a Dutch keyword, taking the first
        /// match in AboutAppContent order. When nothing matches, it falls back to a new block
        /// holding only a translated title. Until this method has finished, the four fields are
        /// null, so a press before then passes null to the detail page.
        /// </summary>
        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            var result = await DataService.GetMoreAsync(retrievalMode);

            // Example: a title "Veilig gebruik van de app" lower-cases to text containing "veilig
            // gebruik", so that block is chosen.
            _safetyUse = result.Result.AboutAppContent.FirstOrDefault(x => x.Title.ToLower().Contains("veilig gebruik")) ?? new ContentBlock() { Title = Translate("AboutApp_SafetyUse") };
            _disclaimer = result.Result.AboutAppContent.FirstOrDefault(x => x.Title.ToLower().Contains("disclaimer")) ?? new ContentBlock() { Title = Translate("AboutApp_Disclaimer") };
            _accessibility = result.Result.AboutAppContent.FirstOrDefault(x => x.Title.ToLower().Contains("toegankelijkheid")) ?? new ContentBlock() { Title = Translate("AboutApp_Accessibility") };
            _privacy = result.Result.AboutAppContent.FirstOrDefault(x => x.Title.ToLower().Contains("privacy")) ?? new ContentBlock() { Title = Translate("AboutApp_Privacy") };
        }

        private async Task OpenSafetyUseAsync()
        {
            await OpenContentBlockDetailWithContactsPageAsync(_safetyUse, "MR02A");
        }

        private async Task OpenDisclaimerAsync()
        {
            await OpenContentBlockDetailWithContactsPageAsync(_disclaimer, "MR02B");
        }

        private async Task OpenOpenSourceAsync()
        {
            await NavigationService.NavigateAsync<OpenSourceViewModel>();
        }

        private async Task OpenPrivacyAsync()
        {
            await OpenContentBlockDetailWithContactsPageAsync(_privacy, "MR02D");
        }

        private async Task OpenAccessibilityAsync()
        {
            await OpenContentBlockDetailWithContactsPageAsync(_accessibility, "MR02C");
        }

        /// <summary>
        /// Every detail page opened from here uses the MoreContact source. Only the block and the
        /// analytics page name differ per entry.
        /// </summary>
        private async Task OpenContentBlockDetailWithContactsPageAsync(ContentBlock contentBlock, string analyticsPage)
        {
            var parameter = new ContentBlockDetailViewModelParameters
            {
                ContentBlockSource = ContentBlockSource.MoreContact,
                ContentBlock = contentBlock,
                AnalyticsPageName = analyticsPage
            };
            await NavigationService.NavigateAsync<ContentBlockDetailViewModel, ContentBlockDetailViewModelParameters>(parameter: parameter);

        }

        /// <summary>
        /// Trace: taps 1 to 4 only register. On tap 5 with the setting off, the first branch resets
        /// the count, turns the setting on and shows an alert. With the setting on, the second
        /// branch turns it off instead. RegisterAsync then runs on every tap, not just the fifth.
        /// </summary>
        private async Task EnableGenericNotificationsAsync()
        {
            _logoTapCount++;

            if (_logoTapCount == 5 && !_settingsService.TestNotificationEnabled)
            {
                _logoTapCount = 0;
                _settingsService.TestNotificationEnabled = true;
                await DialogService.AlertAsync("Aangemeld voor generic_notifications_mcc", "Gelukt");
            }

            // The first branch resets the count to 0, so this branch cannot also run on the same
            // tap and undo the change.
            if (_logoTapCount == 5 && _settingsService.TestNotificationEnabled)
            {
                _logoTapCount = 0;
                _settingsService.TestNotificationEnabled = false;
                await DialogService.AlertAsync("Afgemeld voor generic_notifications_mcc", "Gelukt");
            }

            await _notificationService.RegisterAsync();
        }
    }
}
