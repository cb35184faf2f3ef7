/*
 * Declares analytics calls for configuring BraroNix, tracking startup or resume, page views,
 * categorized events and handled exceptions, and switching analytics on or off.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENVOVEL.Services.Interfaces
{
    public interface IAnalyticsService
    {
        Task ConfigureBraroNixAsync();
        Task TrackAppStartupAsync(bool isResume);
        void TrackPage(string pageName, IDictionary<string, string> parameters = null);
        /// <summary>
        /// name, value and parameters are optional, and value is a nullable float, so an event can
        /// be tracked without any number.
        /// </summary>
        void TrackEvent(string category, string action, string name = null, float? value = null,
            IDictionary<string, string> parameters = null);
        void TrackHandledException(Exception exception, IDictionary<string, string> parameters = null);
        Task ToggleAnalyticsAsync(bool enableAnalytics);
    }
}
