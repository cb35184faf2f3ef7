// Stand-in for the phone's push notifications: a tap on a push message starts the app with the
// message's data in its intent, which MainActivity.CheckForNotification (Android only) hands to the
// app through NotificationConstants.
using FENVOVEL.Constants;

namespace FENVOVEL.Host;

public partial class AppHost
{
    /// <summary>
    /// The user opens the app from a push message: what MainActivity.CheckForNotification does with
    /// the intent's extras title, message, countryId and normalizedName.
    /// </summary>
    public void OpenFromPushMessage(string title, string message, string countryId = null, string normalizedName = null)
    {
        if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(message))
        {
            return;
        }
        NotificationConstants.PendingNotificationTitle = title;
        NotificationConstants.PendingNotificationMessage = message;
        NotificationConstants.PendingNotificationParameters = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(countryId))
        {
            NotificationConstants.PendingNotificationParameters.Add("countryId", countryId);
        }
        if (!string.IsNullOrEmpty(normalizedName))
        {
            NotificationConstants.PendingNotificationParameters.Add("normalizedName", normalizedName);
        }
        Record($"Push message opened: {title} | {message} | {countryId} | {normalizedName}");
    }
}
