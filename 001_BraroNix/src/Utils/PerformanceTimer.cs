using BraroNix.Logging;
using System.Diagnostics;

namespace BraroNix.Utils
{
    public static class PerformanceTimer
    {
        public enum StopwatchInstance
        {
            StopwatchA,
            StopwatchB,
            StopwatchC,
            StopwatchD,
        }

        private static readonly Stopwatch _stopwatchA = new();
        private static readonly Stopwatch _stopwatchB = new();
        private static readonly Stopwatch _stopwatchC = new();
        private static readonly Stopwatch _stopwatchD = new();

        /// <summary>
        /// StartStopwatch
        /// 
        /// </summary>
        /// <param name="stopwatchInstance">Start the timer for a stopwatch instance, 4 instances are available to track different performance simultaneously</param>
        public static void StartStopwatch(StopwatchInstance stopwatchInstance = StopwatchInstance.StopwatchA)
        {
            // Restart clears any earlier run, so elapsed time always starts from zero.
            Logging.Logging.InternalLog(LogLevel.Info, $"{stopwatchInstance}: Started");
            GetStopwatchInstance(stopwatchInstance).Restart();
        }

        /// <summary>
        /// StopStopwatch
        /// 
        /// </summary>
        /// <param name="stopwatchInstance">Stop a stopwatch and receive the stopwatch TimeSpan value as a return type, 4 instances are available to track different performance simultaneously</param>
        /// <returns>TimeSpan: Time the stopwatch ran for (milliseconds accurate)</returns>
        public static TimeSpan StopStopwatch(StopwatchInstance stopwatchInstance = StopwatchInstance.StopwatchA)
        {
            var stopwatch = GetStopwatchInstance(stopwatchInstance);
            stopwatch.Stop();
            // Checked here because a timer may be stopped before logging is ready.
            if (Logging.Logging.IsInitialized)
            {
                Logging.Logging.InternalLog(LogLevel.Info, $"{stopwatchInstance}: Elapsed={stopwatch.Elapsed}");
            }
            return stopwatch.Elapsed;
        }

        private static Stopwatch GetStopwatchInstance(StopwatchInstance stopwatchInstance)
        {
            // Any value outside the enum falls back to stopwatch A.
            return stopwatchInstance switch
            {
                StopwatchInstance.StopwatchB => _stopwatchB,
                StopwatchInstance.StopwatchC => _stopwatchC,
                StopwatchInstance.StopwatchD => _stopwatchD,
                _ => _stopwatchA,
            };
        }
    }
}
