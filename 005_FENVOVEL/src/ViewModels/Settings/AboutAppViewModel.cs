/*
 * Backs the About screen by showing the app name and version, loading four content blocks on
 * initialization and again on refresh, and opening each block in the shared content-detail page
 * when its command fires. The open-source command pushes its own page instead. Logo taps are
 * counted so that every fifth tap flips the test-notification setting, and every tap re-registers
 * with the notification service. The content fields stay null until loading finishes, so a press
 * before then passes null to the detail page.
 */
using BraroNix.Forms.Command;
using BraroNix.SystemInfo;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FENVOVEL.ViewModels.Settings
{
    public class AboutAppViewModel : BaseViewModel
    {
        private readonly INotificationService _notificationService;
        private readonly ISettingsService _settingsService;

        #region Commands
        public ICommand SafetyUsePressedCommand { get; set; }
        public ICommand DisclaimerPressedCommand { get; set; }
        public ICommand OpenSourcePressedCommand { get; set; }
        public ICommand PrivacyPressedCommand { get; set; }
        public ICommand AccessibilityPressedCommand { get; set; }
        public ICommand LogoCommand { get; set; }
        #endregion

        #region Content properties
        private ContentBlock _safetyUse;
        private ContentBlock _disclaimer;
        private ContentBlock _accessibility;
        private ContentBlock _privacy;
        #endregion

        /// <summary>
        /// Counts logo taps since the last toggle and is reset whenever it reaches five, so it
        /// cycles from 1 to 5.
        /// </summary>
        private int _logoTapCount;

        public AboutAppViewModel(INotificationService notificationService, ISettingsService settingsService)
        {
            #region Properties
            Title = Translate("AboutApp_Title");

            AnalyticsPageName = "MR02";

            SafetyUsePressedCommand = new AsyncCommand(OpenSafetyUseAsync);
            DisclaimerPressedCommand = new AsyncCommand(OpenDisclaimerAsync);
            OpenSourcePressedCommand = new AsyncCommand(OpenOpenSourceAsync);
            PrivacyPressedCommand = new AsyncCommand(OpenPrivacyAsync);
            AccessibilityPressedCommand = new AsyncCommand(OpenAccessibilityAsync);
            LogoCommand = new AsyncCommand(EnableGenericNotificationsAsync);
            #endregion

            _notificationService = notificationService;
            _settingsService = settingsService;
        }

        public string AppName => SystemInfo.AppName;
        /// <summary>
        /// Builds the translated label, a space, the version string, then the build number in
        /// parentheses.
        /// </summary>
        public string AppVersionAndBuild => Translate("AboutApp_Version_Label") + $" {SystemInfo.AppVersionString} ({SystemInfo.AppBuild})";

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
        /// Initialization and refresh both call this with the default retrieval mode, so the four
        /// fields are replaced on each refresh.
        /// </summary>
        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            DataResult<More> moreDataResult = await DataService.GetMoreAsync(retrievalMode);

            // Each block is the first item whose lowercased title contains the keyword, so the
            // title's casing doesn't matter. When nothing matches, a placeholder that holds only
            // the translated title is used, so the detail page still gets a heading.
            _safetyUse = moreDataResult.Result.AboutAppContent.FirstOrDefault(x => x.Title.ToLower().Contains("veilig gebruik")) ?? new ContentBlock { Title = Translate("AboutApp_SafetyUse")};
            _disclaimer = moreDataResult.Result.AboutAppContent.FirstOrDefault(x => x.Title.ToLower().Contains("disclaimer")) ?? new ContentBlock { Title = Translate("AboutApp_Disclaimer") };
            _accessibility = moreDataResult.Result.AboutAppContent.FirstOrDefault(x => x.Title.ToLower().Contains("toegankelijkheid")) ?? new ContentBlock { Title = Translate("AboutApp_Accessibility") };
            _privacy = moreDataResult.Result.AboutAppContent.FirstOrDefault(x => x.Title.ToLower().Contains("privacy")) ?? new ContentBlock { Title = Translate("AboutApp_Privacy") };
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
            await NavigationService.NavigateAsync<OpenSourceViewModel>(NavigationType.Push);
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
        /// All four content blocks go through here with the same source type. Only the block and
        /// the analytics page name differ, and both reach the detail page as parameters.
        /// </summary>
        private async Task OpenContentBlockDetailWithContactsPageAsync(ContentBlock contentBlock, string analyticsPage)
        {
            ContentBlockDetailViewModelParameters parameters = new ContentBlockDetailViewModelParameters
            {
                ContentBlockSource = ContentBlockSource.MoreContact,
                ContentBlock = contentBlock,
                AnalyticsPageName = analyticsPage,
            };
            await NavigationService.NavigateAsync<ContentBlockDetailViewModel, ContentBlockDetailViewModelParameters>(parameters);
        }


        /// <summary>
        /// Runs on each logo tap. Taps 1 to 4 only re-register. On tap 5 the count resets to 0 and
        /// the setting flips.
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

            // The branch above has already reset the count to zero, so this check fails in the
            // same call after enabling, and a fifth tap toggles only once. When the setting was
            // already on, the fifth tap turns it off here.
            if (_logoTapCount == 5 && _settingsService.TestNotificationEnabled)
            {
                _logoTapCount = 0;
                _settingsService.TestNotificationEnabled = false;
                await DialogService.AlertAsync("Afgemeld voor generic_notifications_mcc", "Gelukt");
            }
            // Runs on every tap, whether or not the setting changed.
            await _notificationService.RegisterAsync();
        }
    }
}
