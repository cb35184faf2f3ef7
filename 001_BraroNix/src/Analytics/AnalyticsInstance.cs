/*
 * Builds a Matomo tracking request for each page view, event or handled exception and starts it as
 * a GET without waiting for it. Each Track method fills its own query fields and passes them to
 * Send. Send checks the matching switch, the URL and the site id, adds the site, record flag and
 * visitor id, merges in the parameters and dimensions, and then starts SendAsync. The visitor id
 * lives in the instance until ResetVisitorIdAsync replaces it, and ReinitializeAsync swaps the
 * configuration that every later send reads.
 */
using System.Globalization;
using BraroNix.Logging;

namespace BraroNix.Analytics
{
    /// <summary>
    /// Sends pages, events and handled exceptions to the Matomo (Piwik) tracking API of the
    /// configured server. Without a Piwik URL and site id, or with Piwik logging switched off,
    /// nothing is sent. App Center and Sentry are not part of this build.
    /// </summary>
    internal class AnalyticsInstance
    {
        /// <summary>
        /// A 16-character hex id, sent with every request of this instance until
        /// ResetVisitorIdAsync replaces it.
        /// </summary>
        private string _visitorId = NewVisitorId();

        internal AnalyticsInstance(AnalyticsConfiguration analyticsConfiguration)
        {
            AnalyticsConfiguration = analyticsConfiguration;
        }

        internal AnalyticsConfiguration AnalyticsConfiguration { get; private set; }

        private bool IsPiwikConfigured => !string.IsNullOrEmpty(AnalyticsConfiguration.PiwikUrl) && !string.IsNullOrEmpty(AnalyticsConfiguration.PiwikId);

        /// <summary>
        /// Nothing is prepared here, because Send reads the configuration anew on every call.
        /// </summary>
        internal Task InitializeAsync() => Task.CompletedTask;

        internal Task ReinitializeAsync(AnalyticsConfiguration configuration)
        {
            AnalyticsConfiguration = configuration;
            return Task.CompletedTask;
        }

        internal Task ResetVisitorIdAsync()
        {
            _visitorId = NewVisitorId();
            return Task.CompletedTask;
        }

        internal void TrackEventImpl(string category, string action, string name, float? value, IDictionary<string, string> parameters, IDictionary<int, string> dimensions)
        {
            // The value is written in the invariant culture, so 1.5 becomes "1.5" under any device
            // locale; a null value stays null and Send leaves it out of the URL.
            var query = new Dictionary<string, string> { ["e_c"] = category, ["e_a"] = action, ["e_n"] = name, ["e_v"] = value?.ToString(CultureInfo.InvariantCulture) };
            Send(AnalyticsConfiguration.EnablePiwikAnalyticLogging, query, parameters, dimensions);
        }

        internal void TrackPageImpl(string screenname, IDictionary<string, string> parameters, IDictionary<int, string> dimensions)
        {
            Send(AnalyticsConfiguration.EnablePiwikAnalyticLogging, new Dictionary<string, string> { ["action_name"] = screenname }, parameters, dimensions);
        }

        internal void TrackHandledExceptionImpl(Exception exception, IDictionary<string, string> parameters)
        {
            var query = new Dictionary<string, string> { ["e_c"] = "Exception", ["e_a"] = exception.GetType().Name, ["e_n"] = exception.Message };
            // Exceptions have their own switch and send no custom dimensions; for an
            // InvalidOperationException the action is "InvalidOperationException" and the name is
            // its message.
            Send(AnalyticsConfiguration.EnablePiwikExceptionLogging, query, parameters, null);
        }

        private void Send(bool enabled, Dictionary<string, string> query, IDictionary<string, string> parameters, IDictionary<int, string> dimensions)
        {
            if (!enabled || !IsPiwikConfigured)
            {
                return;
            }

            // These fixed fields are set before the merge below, so a parameter named idsite, rec
            // or _id overwrites them, as it would e_c or action_name.
            query["idsite"] = AnalyticsConfiguration.PiwikId;
            query["rec"] = "1";
            query["_id"] = _visitorId;
            // Configuration parameters come first and the caller's after, so on a duplicate key
            // the caller's value wins; a null dictionary on either side counts as empty.
            foreach (var parameter in (AnalyticsConfiguration.Parameters ?? []).Concat(parameters ?? new Dictionary<string, string>()))
            {
                query[parameter.Key] = parameter.Value;
            }
            foreach (var dimension in dimensions ?? new Dictionary<int, string>())
            {
                // Dimension 3 becomes the query key dimension3.
                query[$"dimension{dimension.Key}"] = dimension.Value;
            }

            // Trailing slashes are trimmed so the path joins with exactly one slash; entries with
            // a null value are skipped, and keys and values are percent-escaped.
            var url = $"{AnalyticsConfiguration.PiwikUrl.TrimEnd('/')}/matomo.php?" +
                      string.Join("&", query.Where(x => x.Value != null).Select(x => $"{Uri.EscapeDataString(x.Key)}={Uri.EscapeDataString(x.Value)}"));
            // The request is started but not awaited, so the Track methods return at once.
            _ = SendAsync(url);
        }

        private static async Task SendAsync(string url)
        {
            var response = await Network.Network.GetAsync<string>(url, customHttpClient: BraroNix.InternalHttpClient);
            if (!response.IsSuccess)
            {
                // A failed request is only logged as a warning; nothing is retried or passed back
                // to the caller.
                Logging.Logging.InternalLog(LogLevel.Warning, $"Analytics request failed: {response.ErrorMessage}");
            }
        }

        /// <summary>
        /// Format N gives 32 hex digits without hyphens, and the first 16 are kept.
        /// </summary>
        private static string NewVisitorId() => Guid.NewGuid().ToString("N")[..16];
    }
}
