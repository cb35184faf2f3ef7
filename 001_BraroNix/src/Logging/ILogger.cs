namespace BraroNix.Logging;

/// <summary>
/// Severity of a log entry; entries below BraroNix's configured level are not passed on.
/// </summary>
public enum LogLevel
{
    Trace,
    Debug,
    Info,
    Warning,
    Error
}

/// <summary>
/// Receives the log entries of BraroNix and of the app (see <see cref="Logging"/>).
/// </summary>
public interface ILogger
{
    void LogEntry(string formattedLogEntry, string originalLogEntry, LogLevel logLevel);
}
