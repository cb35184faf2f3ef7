/*
 * Coordinates app lifecycle events. On launch it configures analytics and notifications, stores
 * the status bar height as an application resource and records startup. On sleep it notifies the
 * visible view model and records the time, and on resume it uses that time to decide whether to
 * rerun the lifecycle flow and startup tracking. It also holds one HTTP client for binary file
 * requests.
 */
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    public class BusinessService : IBusinessService
    {
        /// <summary>
        /// Stays null until a sleep is handled while a view model is visible.
        /// </summary>
        private DateTime? _lastOnSleepUtc;

        private readonly IAnalyticsService _analyticsService;
        private readonly INotificationService _notificationService;
        private readonly INavigationService _navigationService;
        private readonly ILifecycleService _lifecycleService;

        public BusinessService(IAnalyticsService analyticsService,
            INotificationService notificationService,
            INavigationService navigationService,
            ILifecycleService lifecycleService)
        {
            _analyticsService = analyticsService;
            _notificationService = notificationService;
            _navigationService = navigationService;
            _lifecycleService = lifecycleService;

            BinaryDataHttpClient = BraroNix.Network.Network.CreateHttpClient(null, null);
            // FilesBaseUrl must be an absolute URI, or the Uri constructor throws and the service
            // cannot be created.
            BinaryDataHttpClient.BaseAddress = new Uri(Constants.AppSettingsConstants.FilesBaseUrl);
        }

        public HttpClient BinaryDataHttpClient { get; private set; }

        public async Task InitializeAppAsync()
        {
            // Configuration comes before any tracking, because the analytics Track methods do
            // nothing until the library is initialized.
            await _analyticsService.ConfigureBraroNixAsync();
            await _notificationService.ConfigureBraroNixAsync();

            Microsoft.Maui.Controls.Application.Current.Resources["StatusbarHeight"] =
                await BraroNix.SystemInfo.SystemInfo.StatusBarHeightAsync();
    
            await _analyticsService.TrackAppStartupAsync(false);
            await _notificationService.TrackAppStartupAsync();
        }

        public async Task HandleAppResumeAsync()
        {
            _navigationService.OnResumePage();

            // With no recorded sleep the pause is zero and the check below fails. With a delay
            // setting of 5 minutes, a 6-minute pause passes and a 4-minute pause does not.
            var timeAppHasBeenPaused = DateTime.UtcNow - (_lastOnSleepUtc ?? DateTime.UtcNow);

            if (timeAppHasBeenPaused > TimeSpan.FromMinutes(Constants.AppSettingsConstants.AnalyticsResumeEventDelayInMinutes))
            {
                // Skipped while the lifecycle page is already shown modally, so the flow does not
                // start again on top of itself.
                if (!_navigationService.IsPresentedModally<ViewModels.LifecycleViewModel>())
                {
                    // Handle lifecycle
                    await _lifecycleService.HandleLifeCycleAsync(async () =>
                    {
                        await _analyticsService.TrackAppStartupAsync(true);
                        await _notificationService.TrackAppStartupAsync();
                    }, true, true);
                }
            }

            // Not awaited, so resume handling continues while registration runs.
            BraroNix.Extensions.Extensions.RunInBackground(_notificationService.EnsureRegistrationAndTopics());
            
            // Ensure OnViewAppearing is called on a visible viewModel
            _navigationService.CurrentViewModel?.OnViewAppearing();
        }

        public void HandleAppSleep()
        {
            var viewModel = _navigationService.CurrentViewModel;

            // With no visible view model the timestamp is not updated, so the next resume measures
            // from an earlier sleep, or from none.
            if (viewModel is not null)
            {
                viewModel.OnViewDisappearing();
                _lastOnSleepUtc = DateTime.UtcNow;
            }
        }
    }
}
