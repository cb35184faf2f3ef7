/*
 * Prints formatted entries to the console only while AppSettingsConstants.EnableTracing is on.
 * Calls through the image-loading library's mini-logger interface go through the same method, and
 * the level is never used for filtering.
 */
using BraroNix.Logging;
using BraroNix.SystemInfo;
using FENVOVEL.Constants;
using FFImageLoading.Helpers;

#pragma warning disable CA1416

namespace FENVOVEL.Utils;

public class Logger : ILogger, IMiniLogger // IMiniLogger is needed to be able to use the logger from FFIMageLoading
{
    public void LogEntry(string formattedLogEntry, string originalLogEntry, LogLevel logLevel)
    {
        if (AppSettingsConstants.EnableTracing)
        {
            Console.WriteLine(formattedLogEntry);
        }
    }

    public void Debug(string message) => LogEntry(message, message, LogLevel.Debug);

    public void Error(string errorMessage) => LogEntry(errorMessage, errorMessage, LogLevel.Error);

    /// <summary>
    /// The exception message is appended in parentheses. A null exception gives "message ()".
    /// </summary>
    public void Error(string errorMessage, Exception ex) => LogEntry(errorMessage + " (" + ex?.Message + ")", errorMessage + " (" + ex?.Message + ")", LogLevel.Error);
}
