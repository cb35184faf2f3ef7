/*
 * Process-wide mutable static flags, plus the title, message and parameter dictionary of a pending
 * notification. Any code can read or overwrite these values.
 */
using System.Collections.Generic;

namespace FENVOVEL.Constants
{
    public static class NotificationConstants
    {
        public static bool IsReadyToHandleNotifications{ get; set; }
        public static bool IsOpeningAppFromNotification { get; set; }
        public static string PendingNotificationTitle { get; set; }
        public static string PendingNotificationMessage { get; set; }
        public static IDictionary<string, string> PendingNotificationParameters { get; set; }
    }
}
