using BraroNix.Internal;
using BraroNix.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraroNix.Analytics
{
    /// <summary>
    /// Static class for logging analytics, bufferes until Initialize is called with logging capabilities (internally)
    /// </summary>
    public static class Analytics
    {
        /// <summary>
        /// Null until InitializeAsync runs; the IsInitialized check depends on this.
        /// </summary>
        static AnalyticsInstance _analytics;

        /// <summary>
        /// Holds handled exceptions reported before initialization so they can be replayed once
        /// tracking starts.
        /// </summary>
        static List<(Exception, IDictionary<string, string>)> _bufferedExceptions = new();

        /// <summary>
        /// Gets a value indicating whether the Analytics service has been initialized
        /// </summary>
        public static bool IsInitialized => _analytics != null;

        /// <summary>
        /// Initializes the analytic library with the given stong typed <param name="analyticsConfiguration"></param>
        /// <remarks>It logs any buffered events before returning from the async task</remarks>
        /// </summary>
        public static async Task InitializeAsync(AnalyticsConfiguration analyticsConfiguration)
        {
            // A repeated call only logs a warning, so the first configuration stays in effect; use
            // UpdateConfigurationAsync to change it.
            if (_analytics != null)
            {
                Logging.Logging.InternalLog(LogLevel.Warning, "Analytics has already been initialized, calling this method again will not do anything.");
                return;
            }

            // Checked after the repeat-call guard, so a null argument on a second call is logged
            // as a warning rather than thrown.
            if (analyticsConfiguration == null) throw new ArgumentNullException(nameof(analyticsConfiguration), "AnalyticsConfiguration is required");

            // Assigned before the await, so exceptions reported while initialization is running go
            // straight to the instance and skip the buffer.
            _analytics = new AnalyticsInstance(analyticsConfiguration);

            // If this throws, _analytics stays set, so later calls only warn and the buffer is not
            // replayed.
            await _analytics.InitializeAsync();

            // Replays in the order the exceptions were reported; by now IsInitialized is true, so
            // nothing is added back to the buffer.
            foreach (var (exception, parameters) in _bufferedExceptions)
            {
                TrackHandledException(exception, parameters);
            }
            _bufferedExceptions.Clear();
        }


        /// <summary>
        /// Throws through ThrowIfNotInitialized before initialization; unlike exceptions, events
        /// are not buffered.
        /// </summary>
        public static void TrackEvent(
               string category,
               string action,
               string name = null,
               float? value = null,
               IDictionary<string, string> parameters = null,
               IDictionary<int, string> dimensions = null)
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Analytics), _analytics);
            _analytics.TrackEventImpl(category, action, name, value, parameters, dimensions);
        }

        public static void TrackPage(
            string screenname,
            IDictionary<string, string> parameters = null,
            IDictionary<int, string> dimensions = null)
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Analytics), _analytics);
            _analytics.TrackPageImpl(screenname, parameters, dimensions);
        }

        /// <summary>
        /// The only tracking call that works before initialization: it queues the exception instead
        /// of throwing.
        /// </summary>
        public static void TrackHandledException(
            Exception exception,
            IDictionary<string, string> parameters = null)
        {
            // Buffered entries are kept without limit until InitializeAsync replays them.
            if (IsInitialized == true)
            {
                _analytics.TrackHandledExceptionImpl(exception, parameters);
            }
            else
                _bufferedExceptions.Add((exception, parameters));
        }

        /// <summary>
        /// Gets the current settings
        /// </summary>
        /// <returns>The current <see cref="AnalyticsConfiguration"/></returns>
        public static AnalyticsConfiguration GetCurrentConfiguration()
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Analytics), _analytics);
            return _analytics.AnalyticsConfiguration;
        }

        /// <summary>
        /// Updates and reinitializes the analytics services with the given configuration
        /// </summary>
        /// <param name="configuration">Load settings to use during initialization</param>
        public static Task UpdateConfigurationAsync(AnalyticsConfiguration configuration)
        {
            if (configuration == null) throw new ArgumentNullException(nameof(configuration), "AnalyticsConfiguration is required.");
            InternalHelpers.ThrowIfNotInitialized(typeof(Analytics), _analytics);
            // Requires a prior InitializeAsync; the instance is kept and only its settings are
            // replaced.
            return _analytics.ReinitializeAsync(configuration);
        }

        /// <summary>
        /// Calls the reset on the underlying services
        /// </summary>
        public static Task ResetVisitorIdAsync()
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Analytics), _analytics);
            return _analytics.ResetVisitorIdAsync();
        }
    }
}
