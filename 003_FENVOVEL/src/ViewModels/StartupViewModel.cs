/*
 * Runs app startup once, on the first appearance of its view. It shows a loading dialog,
 * initializes the business service, and then checks certificate pinning. If that check fails, the
 * failure is tracked, shown in an alert and rethrown on the main thread, and startup goes no
 * further. Otherwise the lifecycle service runs with ContinueAfterLifeCycleSuccess as its
 * continuation. That continuation registers for notifications, may preload network data, hides the
 * loading dialog and navigates to the main tabbed page as root. If the lifecycle service returns
 * false, only the loading dialog is hidden.
 */
using System;
using System.Threading.Tasks;
using BraroNix.Extensions;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Constants;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using Microsoft.Maui.Controls;

namespace FENVOVEL.ViewModels
{
    public class StartupViewModel : BaseViewModel
    {
        #region Fields

        private readonly IBusinessService _businessService;
        private readonly IDialogService _dialogService;
        private readonly ILifecycleService _lifecycleService;
        private readonly INotificationService _notificationService;
        private readonly ICertificatePinningCheckService _certificatePinningCheckService;
        /// <summary>
        /// Set before the work starts, so a later appearance of the view cannot start
        /// initialization a second time.
        /// </summary>
        private bool _isInitialized;

        #endregion

        #region Contructors

        public StartupViewModel(
            IBusinessService businessService,
            IDialogService dialogService,
            ILifecycleService lifecycleService,
            INotificationService notificationService,
            ICertificatePinningCheckService certificatePinningCheckService)
        {
            _businessService = businessService;
            _dialogService = dialogService;
            _lifecycleService = lifecycleService;
            _notificationService = notificationService;
            _certificatePinningCheckService = certificatePinningCheckService;
        }

        #endregion

        #region Public methods

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();

            if (_isInitialized == false)
            {
                _isInitialized = true;
                // Not awaited, so OnViewAppearing returns at once while startup continues.
                InitializeAppAsync().RunInBackground();
            }
        }

        #endregion

        #region Protected methods

        protected override void TrackViewCreatedEvent()
        {
            // Do not track view on startup page.
        }

        #endregion

        #region Private methods

        private async Task InitializeAppAsync()
        {
            // Show loading dialog while initializing
            _dialogService.ShowLoading();

            // Initialize app
            await _businessService.InitializeAppAsync();

            // The pinning check runs after app initialization and before any lifecycle request. A
            // thrown exception is the only way it reports failure here.
            try
            {
                await _certificatePinningCheckService.CheckPinningIsActiveAsync();
            }
            catch (Exception certificateException)
            {
                AnalyticsService.TrackHandledException(certificateException);
                await _dialogService.AlertAsync(
                               Translate("PinningError_Body"),
                               Translate("PinningError_Title"));
                await HandlePinningFailedAsync(certificateException);
                return;
            }

            // The returned flag decides whether the loading dialog is hidden below. On the
            // continuation path, ContinueAfterLifeCycleSuccess hides it itself.
            var success = await _lifecycleService.HandleLifeCycleAsync(ContinueAfterLifeCycleSuccess, allowCache: true, allowFailure: false);

            // If lifecycle request is not successfull, hide loading dialog
            if (!success)
            {
                _dialogService.HideLoading();
            }
        }

        /// <summary>
        /// shouldNavigateToNextPage is false only when setup is complete and the app was opened
        /// from a notification. In that case no preload is started, but the navigation to the main
        /// page still happens.
        /// </summary>
        private async Task ContinueAfterLifeCycleSuccess()
        {
            // Check if first time setup is already completed
            var isFirstTimeSetupComplete = SettingsService.IsFirstTimeSetupCompleted;

            // Check if app is opened from notification
            var isStartUpFromNotification = NotificationConstants.IsOpeningAppFromNotification;

            // Set boolean telling us if we should navigate to next page
            var shouldNavigateToNextPage = !isFirstTimeSetupComplete || !isStartUpFromNotification;

            // If first time setup is not complete we need to register to core notification
            if (!isFirstTimeSetupComplete)
            {
                // Both registration calls run unawaited, so the navigation below does not wait for
                // them.
                _notificationService.RegisterAsync().RunInBackground();
            }
            else
            {
                _notificationService.EnsureRegistrationAndTopics().RunInBackground();
            }

            // Preload all network data
            if (shouldNavigateToNextPage)
            {
                DataService.PreloadAllNetworkDataAsync().RunInBackground();
            }

            // Hide loading
            _dialogService.HideLoading();

            // Navigate to main page
            await NavigationService.NavigateAsync<MainTabbedViewModel>(
                    NavigationType.RootView);
        }

        /// <summary>
        /// Rethrows the pinning exception inside a main-thread callback, where nothing in this
        /// class catches it. It then awaits a TaskCompletionSource that is never completed, so this
        /// method does not return to its caller.
        /// </summary>
        private async Task HandlePinningFailedAsync(Exception exception)
        {
            var tcs = new TaskCompletionSource<bool>();

            // The exception is raised inside the callback rather than in this method, so it does
            // not reach InitializeAppAsync's try/catch.
            Device.BeginInvokeOnMainThread(() =>
            {
                throw exception;
            });

            await tcs.Task;
        }

        #endregion
    }
}
