/*
 * Wraps the static analytics library for the app. It builds the library configuration from app
 * constants and the user's opt-in setting, then forwards page views, events and handled exceptions
 * only while the library is initialized and that setting is on. ConfigureBraroNixAsync must run
 * before tracking; until then every Track call returns without sending. Startup tracking turns
 * network state and the stored receipt count into events.
 */
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        private readonly ISettingsService _settingsService;

        public AnalyticsService(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        /// <summary>
        /// Evaluated on every call, so a change to the stored setting affects the next Track call
        /// without reinitializing.
        /// </summary>
        private bool _isAnalyticsAvailableAndEnabled => BraroNix.Analytics.Analytics.IsInitialized && _settingsService.IsAnalyticsEnabled;

        public async Task ConfigureBraroNixAsync()
        {
            // Read once so every App Center and Piwik switch below gets the same value, while
            // Piwik exception logging stays off here whatever the setting.
            var analyticsEnabled = _settingsService.IsAnalyticsEnabled;
            var analyticsConfiguration = new BraroNix.Analytics.AnalyticsConfiguration
            {
                PiwikId = Constants.AppSettingsConstants.PiwikId,
                PiwikUrl = Constants.AppSettingsConstants.PiwikUrl,
                IosAppCenterId = Constants.AppSettingsConstants.AppCenterIosId,
                AndroidAppCenterId = Constants.AppSettingsConstants.AppCenterAndroidId,
                EnableAppCenterAnalyticsLogging = analyticsEnabled,
                EnableAppCenterCrashLogging = analyticsEnabled,
                EnableAppCenterExceptionLogging = analyticsEnabled,
                EnablePiwikAnalyticLogging = analyticsEnabled,
                EnablePiwikExceptionLogging = false,
            };

            await BraroNix.Analytics.Analytics.InitializeAsync(analyticsConfiguration);
        }

        public async Task TrackAppStartupAsync(bool isResume)
        {
            // Any access level other than None, including local-only, counts as connected.
            var isConnected = Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.None;

            TrackEvent("Reisapp algemeen", "App opgestart", isResume ? "Hervat" : "Opgestart");
            TrackEvent("Verbinding Reisapp", "App opgestart", isConnected ? "Verbonden" : "Niet verbonden");

            // Resolved from the app's service container at call time, and a null receipt list
            // counts as zero. The receipts are fetched even when analytics is off, because only
            // TrackEvent checks the setting.
            var totalReceipts = (await App.Services.GetRequiredService<IReceiptService>().GetReceiptsAsync())?.Count ?? 0;

            TrackEvent("Reisapp algemeen", "Actief gebruik bonnenboekje", $"Totaal {totalReceipts} bonnen");
        }

        public void TrackPage(string pageName, IDictionary<string, string>? parameters = null)
        {
            if (!_isAnalyticsAvailableAndEnabled)
                return;

            BraroNix.Analytics.Analytics.TrackPage(pageName, parameters);
        }

        public void TrackEvent(string category, string action, string name = null, float? value = null, IDictionary<string, string>? parameters = null)
        {
            if (!_isAnalyticsAvailableAndEnabled)
                return;

            BraroNix.Analytics.Analytics.TrackEvent(category, action, name, value, parameters);
        }

        public void TrackHandledException(Exception exception, IDictionary<string, string>? parameters = null)
        {
            if (!_isAnalyticsAvailableAndEnabled)
                return;

            // Entries go into the caller's own dictionary when one is passed, and Add throws if it
            // already holds any of these keys.
            parameters ??= new Dictionary<string, string>();

            parameters.Add("OTAP", Constants.AppSettingsConstants.TargetEnvironment.ToString());
            parameters.Add("FirstInstalledVersion", Microsoft.Maui.ApplicationModel.VersionTracking.FirstInstalledVersion);
            parameters.Add("PreviousVersion", Microsoft.Maui.ApplicationModel.VersionTracking.PreviousVersion);
            parameters.Add("IsFirstLaunchForCurrentVersion", Microsoft.Maui.ApplicationModel.VersionTracking.IsFirstLaunchForCurrentVersion.ToString());
            parameters.Add("IsFirstLaunchEver",Microsoft.Maui.ApplicationModel.VersionTracking.IsFirstLaunchEver.ToString());

            BraroNix.Analytics.Analytics.TrackHandledException(exception, parameters);
        }

        public async Task ToggleAnalyticsAsync(bool enableAnalytics)
        {
            // Stored before the library update, so the Track guard follows the new choice while
            // the update is still awaited.
            _settingsService.IsAnalyticsEnabled = enableAnalytics;

            // Unlike the initial configuration, this sets Piwik exception logging to the same
            // value as the other switches.
            var config = BraroNix.Analytics.Analytics.GetCurrentConfiguration();
            config.EnableAppCenterAnalyticsLogging = enableAnalytics;
            config.EnableAppCenterCrashLogging = enableAnalytics;
            config.EnableAppCenterExceptionLogging = enableAnalytics;
            config.EnablePiwikAnalyticLogging = enableAnalytics;
            config.EnablePiwikExceptionLogging = enableAnalytics;

            await BraroNix.Analytics.Analytics.UpdateConfigurationAsync(config);
        }
    }
}
