/*
 * Receives Firebase Cloud Messaging pushes and turns each one into either a system notification or
 * pending state for the app to read. OnCreate starts an asynchronous token fetch, and its
 * completion comes back to this instance as an IOnCompleteListener. OnNewToken stores any
 * refreshed token in the shared Notification.NotificationToken. OnMessageReceived reads title and
 * message from the notification payload, falls back to the data payload, then checks whether the
 * process is in the foreground to pick a legacy notification, a local notification, or static
 * NotificationConstants fields. All logging goes through LogEntry, which falls back to the console
 * when the logging library is unavailable.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Media;
using Firebase.Messaging;
using AndroidX.Core.App;
using Android.Runtime;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Provider;
using Xamarin.Essentials;
using AndroidX.Core.Content;
using Xamarin.Forms;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using System.Linq;
using Android.Gms.Tasks;
using Android.Content.Res;
using FENVOVEL.Utils;
using Android.Net;
using Java.Util;
using Java.Interop;
using BraroNix.SystemInfo;
using Android.Util;
using Android.Locations;
using FENVOVEL.Constants;
using BraroNix.Logging;

namespace FENVOVEL.Droid.Services
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" }), IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public partial class FirebaseNotificationService : FirebaseMessagingService, IOnCompleteListener
    {
        // The incoming channel id is compared against these: only an exact match with
        // CHANNEL_ID_CHIME selects the chime channel and sound, and every other value, including
        // null or empty, uses the default channel.
        internal static readonly string CHANNEL_ID_DEFAULT = "bz_reisadvies_channel";
        internal static readonly string CHANNEL_ID_CHIME = "bz_reisadvies_channel_chime";
        internal static readonly string CHANNEL_NAME = "Notificaties";

        public override void OnCreate()
        {
            base.OnCreate();
            try
            {
                LogEntry(LogLevel.Debug, $"Attempting to retrieve current Firebase token");
                // Only exceptions thrown while starting the request are caught here; the token
                // result or failure arrives later through the IOnCompleteListener callback on this
                // same instance.
                FirebaseMessaging.Instance.GetToken().AddOnCompleteListener(this);
            }
            catch (Exception e)
            {
                LogEntry(LogLevel.Debug, $"Failed attempting to retrieve current Firebase token with exception: {e?.Message}");
            }
        }

        public override void OnMessageReceived(RemoteMessage p0)
        {
            // These start empty so a message with no usable text exits early below; TryGetValue
            // sets message and normalizedName to null when a key is missing, which
            // string.IsNullOrEmpty also covers.
            var message = string.Empty;
            var title = string.Empty;
            var channelId = string.Empty;
            var data = new Dictionary<string, string>();
            var isLegacyNotification = false;
            var normalizedName = string.Empty;

            LogEntry(LogLevel.Debug, $"Received Firebase Message: {p0?.From}");

            if (p0?.GetNotification() != null)
            {
                // App activated from background => Show notification with content
                message = p0.GetNotification().Body;
                title = p0.GetNotification().Title;
                channelId = p0.GetNotification().ChannelId;
            }
            // The data payload is read only when the notification payload gave no body, so a
            // message with both keeps the notification body; isLegacyNotification is true exactly
            // when the text came from the data key "message".
            if (string.IsNullOrEmpty(message))
            {
                // App activated from foreground (or legacy notification with message in data array ==> Show message from data array)
                p0?.Data?.TryGetValue("message", out message);
                p0?.Data?.TryGetValue("normalizedName", out normalizedName);
                isLegacyNotification = !string.IsNullOrEmpty(message);
            }

            // Title comes only from the notification payload, so a data-only push without a
            // "message" key is dropped here after the receipt log line.
            if (string.IsNullOrEmpty(message) && string.IsNullOrEmpty(title))
            {
                return;
            }

            // Create dictionary of notification parameters
            if (p0?.Data?.Count > 0)
            {
                // All data entries are copied, including message and normalizedName, so the
                // foreground route can read countryId and the background route can hand the full
                // set to NotificationConstants; the source is a dictionary, so Add meets no
                // duplicate keys.
                foreach (var item in p0.Data)
                {
                    data.Add(item.Key, item.Value);
                }
            }

            // Check importance - if CurrentActivity is top of view, the app is in forground => Value will be 100
            var activityManager = new ActivityManager.RunningAppProcessInfo();
            // GetMyMemoryState fills the RunningAppProcessInfo for this process; any importance
            // other than Foreground, such as Visible or a background level, counts as background
            // here.
            ActivityManager.GetMyMemoryState(activityManager);
            bool appIsInBackground = activityManager.Importance != Importance.Foreground;

            LogEntry(LogLevel.Debug, $"Currently in background: {appIsInBackground}");

            // Image might not render without Xamarin.Essentials initialization when app is in background, so we use a legacy notification
            if (isLegacyNotification && appIsInBackground)
            {
                // Example: a data-only push {message: "X", normalizedName: "nl"} arriving while
                // the app is in the background takes this route and returns before
                // NotificationConstants is touched.
                HandleLegacyNotification(message, normalizedName, channelId);
                return;
            }

            // Local notifications don't support on click events, so we use both
            // Use notification constants to show a popup on welcome page and clear notifications when possible
            if (!appIsInBackground)
            {
                // countryId is null when the data payload lacks it, and
                // HandleForegroundLocalNotification then derives the notification id from title
                // and message instead.
                data.TryGetValue("countryId", out string countryId);
                HandleForegroundLocalNotification(title, message, countryId, channelId);
            }
            else
            {
                // This route posts no notification itself; it only sets the static
                // NotificationConstants values, and a later message overwrites an earlier one's
                // title, message and parameters because there is a single set of fields.
                NotificationConstants.IsOpeningAppFromNotification = true;
                NotificationConstants.PendingNotificationTitle = title;
                NotificationConstants.PendingNotificationMessage = message;
                NotificationConstants.PendingNotificationParameters = data;

                LogEntry(LogLevel.Debug, "NotificationConstants values updated");
            }
        }

        public override void OnNewToken(string p0)
        {
            base.OnNewToken(p0);
            LogEntry(LogLevel.Debug, $"New Firebase Token retrieved: {p0}");
            // Make sure to store token for easy notififcationsender to use and push is still relevent
            // On rare occasion Firebase might refresh the token, and the user would never receive notifications until reinstalling the app
            BraroNix.Notification.Notification.NotificationToken = p0;
            return;
        }

        // Posts a notification whose title is the data-payload message text, with no body text,
        // and whose tap opens MainActivity with message and normalizedName as extras. Any
        // exception is logged at Error level and the push is dropped.
        void HandleLegacyNotification(string message, string normalizedName, string channelId)
        {
            LogEntry(LogLevel.Debug, $"Showing legacy notification");

            try
            {
                var intent = new Intent(this, typeof(MainActivity));
                // If MainActivity is already in the task, ClearTop closes the activities above it.
                intent.SetFlags(ActivityFlags.ClearTop);
                intent.PutExtra("message", message);
                intent.PutExtra("normalizedName", normalizedName);
                // Android matches PendingIntents by request code and Intent fields such as the
                // action, not by extras, so a per-name action keeps intents for different names
                // from being treated as the same one.
                intent.SetAction($"unique_identifier_for_notification_{normalizedName}");

                // The same hash serves as request code and notification id, so a second message
                // with the same normalizedName replaces the first. A null normalizedName hashes
                // as an empty one.
                var requestCode = (normalizedName ?? string.Empty).GetHashCode();
                // Example: channelId "bz_reisadvies_channel_chime" selects the bundled raw chime
                // and the chime channel; null, empty or any other id gets the system default sound
                // and the default channel.
                var useChimeSound = !string.IsNullOrEmpty(channelId) && channelId.Equals(CHANNEL_ID_CHIME);
                // OneShot lets this PendingIntent be sent only once.
                var pendingIntent = PendingIntent.GetActivity(this, requestCode, intent, PendingIntentFlags.OneShot);
                // On Android 8 and later the notification channel's sound takes precedence over
                // the builder's SetSound.
                var notificationSound = useChimeSound ? Android.Net.Uri.Parse($"android.resource://{AppInfo.PackageName}/raw/reisapp_chime_06") : Settings.System.DefaultNotificationUri;
                var notificationBuilder = new NotificationCompat.Builder(this, useChimeSound ? CHANNEL_ID_CHIME : CHANNEL_ID_DEFAULT)
                                .SetSmallIcon(Resource.Drawable.ic_stat_nlogowhite)
                                .SetContentTitle(message)
                                .SetAutoCancel(true)
                                .SetContentIntent(pendingIntent)
                                .SetSound(notificationSound);
                var notificationManager = NotificationManagerCompat.From(this);
                notificationManager.Notify(requestCode, notificationBuilder.Build());
            }
            catch (Exception e)
            {
                LogEntry(LogLevel.Error, $"Failed showing legacy notification with exception: {e?.Message}");
            }
        }

        // Posts a notification with title and body while the app is in front, and its tap opens
        // MainActivity with title, message and countryId as extras. Failures are logged at Error
        // level and swallowed.
        void HandleForegroundLocalNotification(string title, string message, string countryId, string channelId)
        {
            LogEntry(LogLevel.Debug, $"Showing local notification");

            try
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.ClearTop);
                intent.PutExtra("title", title);
                intent.PutExtra("message", message);
                intent.PutExtra("countryId", countryId);

                // With a countryId, its hash is the id, so a newer push for the same country
                // replaces the earlier notification; otherwise the id hashes title, a space and
                // message, e.g. title "A" and message "B" hash "A B", so only an identical text
                // pair replaces one. An empty countryId still hashes and is used.
                var requestCode = countryId?.GetHashCode() ?? (title + " " + message).GetHashCode();
                // Chime selection and sound follow the same rule as in the legacy route.
                var useChimeSound = !string.IsNullOrEmpty(channelId) && channelId.Equals(CHANNEL_ID_CHIME);
                var pendingIntent = PendingIntent.GetActivity(this, requestCode, intent, PendingIntentFlags.OneShot);
                var notificationSound = useChimeSound ? Android.Net.Uri.Parse($"android.resource://{AppInfo.PackageName}/raw/reisapp_chime_06") : Settings.System.DefaultNotificationUri;
                var notificationBuilder = new NotificationCompat.Builder(this, useChimeSound ? CHANNEL_ID_CHIME : CHANNEL_ID_DEFAULT)
                                .SetSmallIcon(Resource.Drawable.ic_stat_nlogowhite)
                                .SetContentTitle(title)
                                .SetContentText(message)
                                .SetAutoCancel(true)
                                .SetContentIntent(pendingIntent)
                                .SetSound(notificationSound);
                var notificationManager = NotificationManagerCompat.From(this);
                notificationManager.Notify(requestCode, notificationBuilder.Build());
            }
            catch (Exception e)
            {
                LogEntry(LogLevel.Error, $"Failed showing local notification with exception: {e?.Message}");
            }
        }

        // Entries go to the Logging library once it is initialized. Before that, or if Log throws,
        // they go to FallbackLogEntry, so a failure inside Logging does not escape into the
        // message handlers.
        void LogEntry(LogLevel logLevel, string logEntry)
        {
            try
            {
                if (Logging.IsInitialized)
                {
                    Logging.Log(logLevel, $"{logEntry}");
                }
                else
                {
                    FallbackLogEntry(logLevel, logEntry);
                }
            }
            catch
            {
                FallbackLogEntry(logLevel, logEntry);
            }
        }

        void FallbackLogEntry(LogLevel logLevel, string logEntry)
        {
            // Fallback output is written only when EnableTracing is set; otherwise the entry is
            // discarded.
            if (AppSettingsConstants.EnableTracing)
            {
                Console.WriteLine($"[FENVOVEL][{logLevel}] {logEntry}");
            }
        }
    }
}
