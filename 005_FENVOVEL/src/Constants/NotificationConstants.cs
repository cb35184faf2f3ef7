namespace FENVOVEL.Constants;

/// <summary>
/// This is process-wide mutable state, read and written from startup and the notification callback.
/// Values persist until they are explicitly reset.
/// </summary>
public static class NotificationConstants
{
    /// <summary>
    /// Is the app ready to handle notifications? Will be set to true in countrypage load (OnAppearing).
    /// MNS callback triggers before that, so handling should occur when ready.
    /// </summary>
    public static bool IsReadyToHandleNotifications { get; set; } = false;

    /// <summary>
    /// Is this a notification startup scenario?
    /// Used to suppress the loading screen before actually showing the notification page.
    /// </summary>
    public static bool IsOpeningAppFromNotification { get; set; } = false;

    /// <summary>
    /// Store the notification while the app is restoring, so it can be shown after startup
    /// </summary>
    public static string PendingNotificationTitle { get; set; }
    /// <summary>
    /// Title, message and parameters are filled together, so they should be read and cleared as one
    /// unit.
    /// </summary>
    public static string PendingNotificationMessage { get; set; }
    public static IDictionary<string, string> PendingNotificationParameters { get; set; }
}
