/*
 * Holds the settings handed to Analytics initialization: service identifiers, an optional
 * parameter map, and switches that turn analytics, exception and crash logging on or off for each
 * service. It is a plain mutable object with no validation, so null or empty identifiers pass
 * through unchanged.
 */
using System.Collections.Generic;
using System.Reflection.Emit;

namespace BraroNix.Analytics
{
    /// <summary>
    /// Analytics load settings used during initialzation of the underlying analytics
    /// </summary>
    public class AnalyticsConfiguration
    {
        /// <summary>
        /// Null until a caller sets it; nothing in this class creates an empty dictionary.
        /// </summary>
        public Dictionary<string, string> Parameters { get; set; }

        public string BuildConfiguration { get; set; }

        public string IosAppCenterId { get; set; }

        public string AndroidAppCenterId { get; set; }

        public string PiwikId { get; set; }
        public string PiwikUrl { get; set; }
        public string AppCenterUserId { get; set; }

        /// <summary>
        /// Every Enable switch starts true, so a freshly built instance turns all channels on
        /// unless the caller clears them.
        /// </summary>
        public bool EnablePiwikAnalyticLogging { get; set; } = true;
        public bool EnablePiwikExceptionLogging { get; set; } = true;

        public bool EnableAppCenterAnalyticsLogging { get; set; } = true;
        public bool EnableAppCenterExceptionLogging { get; set; } = true;
        public bool EnableAppCenterCrashLogging { get; set; } = true;

        public string SentryDsn { get; set; }
        public bool EnableSentryAnalyticsLogging { get; set; } = true;
        public bool EnableSentryExceptionLogging { get; set; } = true;
        public bool EnableSentryCrashLogging { get; set; } = true;
    }

}
