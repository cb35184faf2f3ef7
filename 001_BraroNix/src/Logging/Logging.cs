using System.IO;
using System.Runtime.CompilerServices;
using BraroNix.SystemInfo;

namespace BraroNix.Logging;

/// <summary>
/// This class provides a simple logger for your application.
/// Call the Log method to send a log entry to the logger.
/// Make sure to assign in your Initialize method of the BraroNix:
/// </summary>
public static class Logging
{
    /// <summary>
    /// Is true when the logger has been initialized.
    /// </summary>
    public static bool IsInitialized => BraroNix.Logger != null;

    /// <summary>
    /// Send a log entry to the logger assigned. 
    /// </summary>
    /// <param name="logLevel"></param>
    /// <param name="logEntryLine"></param>
    /// <param name="source"></param>
    /// <param name="file"></param>
    /// <param name="member"></param>
    /// <param name="line"></param>
    public static void Log(LogLevel logLevel, string logEntryLine, string source = "",
        [CallerFilePath] string file = "",
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0)
    {
        // An empty source falls back to the app name.
        source = string.IsNullOrEmpty(source) ? SystemInfo.SystemInfo.AppName : source;
        LogEntry(logLevel, logEntryLine, source, file, member, line);
    }

    internal static void InternalLog(LogLevel logLevel, string logEntryLine,
        [CallerFilePath] string file = "",
        [CallerMemberName] string member = "",
        [CallerLineNumber] int line = 0)
    {
        // Internal entries are always tagged with the source "BraroNix".
        LogEntry(logLevel, logEntryLine, nameof(BraroNix), file, member, line);
    }

    internal static void LogEntry(LogLevel logLevel, string logEntryLine, string source, string file, string member, int line)
    {
        // Entries below the configured level are dropped, and so is everything while no logger is
        // assigned; this relies on the LogLevel enum order.
        if (BraroNix.Logger == null || logLevel < BraroNix.LogLevel)
        {
            return;
        }

        var completeLine = $"[{source}][{logLevel.ToString()}] - {logEntryLine}";
        // Caller details are appended only when both member and line are set, e.g. "
        // (Lifecycle.cs, UpdateCheckAsync, 42)".
        if (!string.IsNullOrEmpty(member) && line != 0)
        {
            completeLine += $" ({Path.GetFileName(file)}, {member}, {line.ToString()})";
        }
        BraroNix.Logger.LogEntry(completeLine, logEntryLine, logLevel);
    }
}
