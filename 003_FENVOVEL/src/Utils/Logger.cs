/*
 * Console logger that serves both the logging library's ILogger and the image loader's
 * IMiniLogger. Every call ends in LogEntry, which prints the formatted entry only when the
 * EnableTracing setting is on.
 */
using System;
using BraroNix.Logging;
using FFImageLoading.Helpers;
using static FENVOVEL.Constants.AppSettingsConstants;

namespace FENVOVEL.Utils
{
    public class Logger : ILogger, IMiniLogger
    {
        public void LogEntry(string formattedLogEntry, string originalLogEntry, LogLevel logLevel)
        {
            if (EnableTracing)
                Console.WriteLine(formattedLogEntry);
        }

        public void Debug(string message)
        {
            LogEntry(message, message, LogLevel.Debug);
        }

        public void Error(string errorMessage)
        {
            LogEntry(errorMessage, errorMessage, LogLevel.Error);
        }

        public void Error(string errorMessage, Exception ex)
        {
            // A null exception still logs, with empty parentheses after the message.
            LogEntry($"{errorMessage} ({ex?.Message})", $"{errorMessage} ({ex?.Message})", LogLevel.Error);
        }
    }
}
