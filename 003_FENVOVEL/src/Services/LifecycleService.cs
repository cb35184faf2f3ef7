using BraroNix.Lifecycle;
using FENVOVEL.ViewModels;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using FENVOVEL.Constants;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    public class LifecycleService : ILifecycleService
    {
        private readonly INavigationService _navigationService;
        private readonly ISettingsService _settingsService;

        public LifecycleService(
            INavigationService navigationService,
            ISettingsService settingsService)
        {
            _navigationService = navigationService;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Without internet the remote check is skipped; Unknown access is still tried. When
        /// allowCache is false, a failed or skipped check yields null.
        /// </summary>
        public async Task<Mns2LifecycleResponse> GetLifecycleResponseAsync(bool allowCache)
        {
            Mns2LifecycleResponse cachedValue = _settingsService.LifecycleResponseCache;

            if (Connectivity.NetworkAccess != NetworkAccess.Internet &&
                  Connectivity.NetworkAccess != NetworkAccess.Unknown)
            {
                return allowCache ? cachedValue : null;
            }

            var lifecycleReponse = await Lifecycle.UpdateCheckAsync(AppSettingsConstants.MnsAppId, AppSettingsConstants.MnsTargetEnvironment);

            // Cache last successfull attempt
            if (lifecycleReponse != null)
            {
                // Only non-null responses overwrite the cache, so one failed call keeps the last
                // good answer.
                _settingsService.LifecycleResponseCache = lifecycleReponse;
            }

            // Use cached value as fallback
            return lifecycleReponse ?? (allowCache ? cachedValue : null);
        }

        /// <summary>
        /// Returns false when a safety feature prevents the execution, true otherwise.
        /// Fetches the lifecycle status to determine whether we need to update or notify.
        /// A status of OK continues execution, an information message is shown once within a configured
        /// number of days; any other status navigates to the lifecycle page.
        /// </summary>
        /// <param name="onSuccess">Executed when execution may continue</param>
        /// <param name="allowCache">Allow the cached lifecycle response as fallback</param>
        /// <param name="allowFailure">Continue execution when no lifecycle response is available</param>
        public async Task<bool> HandleLifeCycleAsync(Func<Task> onSuccess, bool allowCache, bool allowFailure)
        {
            // Null with allowFailure continues; null without it falls through to the lifecycle
            // page with a null response.
            var lifecycleResponse = await GetLifecycleResponseAsync(allowCache);

            bool shouldContinueExecution = (lifecycleResponse == null && allowFailure) || (lifecycleResponse != null && lifecycleResponse.Status == Mns2Status.OK);

            if (shouldContinueExecution)
            {
                // Ok: Continue Execution
                await onSuccess();
                return true;
            }

            // Info: Show message, and continue upon user confirmation
            if (lifecycleResponse != null && lifecycleResponse.Status == Mns2Status.Information)
            {
                var lifecycleLastShownInfoDateTime = _settingsService.LifecycleLastShownInfoDateTime;
                var lifecycleLastShownInfoMessageHash = _settingsService.LifecycleLastShownInfoMessageHash;

                var currentMessageHash = GenerateHash(lifecycleResponse.Message);
                var doNotShowForDays = AppSettingsConstants.LifecycleDoNotShowInfoAgainWithinAmountOfDays;
                // The info message is suppressed only when the same message text was shown within
                // the configured number of days. A default DateTime means it was never shown.
                // Changed text shows again at once.
                if (lifecycleLastShownInfoDateTime != new DateTime()
                        && (DateTime.UtcNow - lifecycleLastShownInfoDateTime).TotalDays < doNotShowForDays
                        && currentMessageHash == lifecycleLastShownInfoMessageHash)
                {
                    // We've already shown this in the past, don't bother user
                    await onSuccess();
                    return true;
                }
                else
                {
                    // Update last shown info state
                    _settingsService.LifecycleLastShownInfoDateTime = DateTime.UtcNow;
                    // The state is stored before navigating, so the message counts as shown even
                    // if the user leaves the page without confirming.
                    _settingsService.LifecycleLastShownInfoMessageHash = currentMessageHash;
                }
            }

            // (Busy) Update required or optional
            await _navigationService.NavigateAsync<LifecycleViewModel, LifecycleViewModelParameters>(new LifecycleViewModelParameters { LifecycleResponse = lifecycleResponse, OnContinue = onSuccess });
            return false;
        }

        /// <summary>
        /// The MD5 hex string is used only to detect a changed message, not for security. Empty or
        /// null text hashes to an empty string.
        /// </summary>
        private string GenerateHash(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var hash = string.Empty;
            using (MD5 md5 = MD5.Create())
            {
                hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
            }

            return hash;
        }
    }
}
