using BraroNix.Lifecycle;
using FENVOVEL.Constants;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels;
using System.Security.Cryptography;
using System.Text;

namespace FENVOVEL.Services
{
    /// <summary>
    /// Decides whether the app may continue based on the lifecycle check, caching the last good
    /// response.
    /// </summary>
    public class LifecycleService : ILifecycleService
    {
        private readonly INavigationService _navigationService;
        private readonly ISettingsService _settingsService;

        public LifecycleService(INavigationService navigationService, ISettingsService settingsService)
        {
            _navigationService = navigationService;
            _settingsService = settingsService;
        }


        /// <summary>
        /// Returns null when offline without cache permission, or when the check fails and cache is
        /// not allowed.
        /// </summary>
        public async Task<Mns2LifecycleResponse?> GetLifecycleResponseAsync(bool allowCache)
        {
            // fallback
            var cachedValue = _settingsService.LifecycleResponseCache;

            // device is offline -> return fallback if allowed
            if (Connectivity.NetworkAccess is not (NetworkAccess.Internet or NetworkAccess.Unknown))
            {
                return allowCache ? cachedValue : null;
            }

            // device is online -> check api
            var response = await Lifecycle.UpdateCheckAsync((string)AppSettingsConstants.MnsAppId, AppSettingsConstants.MnsTargetEnvironment, ""); // returns null on failure

            // set cache on success
            if (response != null)
            {
                // Only non-null responses overwrite the cache, so a failure never erases the last
                // good answer.
                _settingsService.LifecycleResponseCache = response;
            }

            // no response -> return default (null), otherwise return fallback if allowed
            return response ?? (allowCache ? cachedValue : null);
        }

        /// <summary>
        /// Returns true when onSuccess ran immediately, false when a modal screen was pushed that
        /// owns continuing.
        /// </summary>
        public async Task<bool> HandleLifeCycleAsync(Func<Task> onSuccess, bool allowCache, bool allowFailure)
        {
            // get.
            Mns2LifecycleResponse? response = await GetLifecycleResponseAsync(allowCache);

            // handle, based on the result. 
            // on success or failure (if failures are supported): continue immediately
            if (response == null && allowFailure || (response != null && response.Status == Mns2Status.Pass))
            {
                await onSuccess.Invoke();
                return true;
            }

            // on info: show info screen, and check cache between days
            if (response?.Status == Mns2Status.Info)
            {
                // check when info was shown before, and how long ago
                var infoShownLastDate = _settingsService.LifecycleLastShownInfoDateTime;
                var infoShownLastMessageHash = _settingsService.LifecycleLastShownInfoMessageHash;
                // The hash ties suppression to the exact message, so a changed info text is shown
                // again even inside the window.
                var keyMessageHash = GenerateHash(response.Message);
                var allowHideInfoDays = AppSettingsConstants.LifecycleDoNotShowInfoAgainWithinAmountOfDays;
                // A default date means never shown, so the first info always appears.
                if (infoShownLastDate != default && (DateTime.UtcNow - infoShownLastDate).TotalDays < allowHideInfoDays && keyMessageHash == infoShownLastMessageHash)
                {
                    //  info allowed to hide, and shown recently: continue: don't show die info
                    await onSuccess.Invoke();
                    return true;
                }

                // info not allowed to hide, or not shown recently: continue: show info screem and continue on close
                _settingsService.LifecycleLastShownInfoDateTime = DateTime.UtcNow;
                _settingsService.LifecycleLastShownInfoMessageHash = keyMessageHash;
            }

            // in all other cases: prevent, and push info screen and continue when success
            await _navigationService.NavigateAsync<LifecycleViewModel, LifecycleViewModelParameters>(new LifecycleViewModelParameters
            {
                LifecycleResponse = response,
                OnContinue = onSuccess
            }, NavigationType.PushModal);

            return false;
        }

        /// <summary>
        /// Empty or null text hashes to an empty string, so two empty messages count as the same.
        /// </summary>
        private string GenerateHash(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var hash = string.Empty;
            using (var md5 = MD5.Create())
            {
                hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
            }
            return hash;
        }
    }
}
