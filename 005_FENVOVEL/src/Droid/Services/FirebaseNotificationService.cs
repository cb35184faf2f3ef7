/*
 * Receives Firebase Cloud Messaging callbacks and turns incoming messages into Android
 * notifications or into pending data for the app. On creation it requests the current token, and
 * each new token is stored as the shared notification token. Each message is routed by its shape
 * and the app's state. A legacy data-only message in the background gets a legacy notification,
 * and any message in the foreground gets a local notification. Other background messages are
 * stored in NotificationConstants for the app to read. Logging goes to the shared logger, or to
 * the console when that logger is not initialized.
 */
using Android.App;
using Android.Gms.Tasks;
using Android.Content;
using BraroNix.Logging;
using AndroidX.Core.App;
using Android.OS;
using Android.Net;
using Android.Provider;
using Firebase.Messaging;
using File = System.IO.File;
using BraroNix.Extensions;
using BraroNix.Notification;
using FENVOVEL.Constants;

namespace FENVOVEL.Droid.Services;

/// <summary>
/// The MESSAGING_EVENT filter is what routes incoming FCM messages to this service.
/// </summary>
[Service(Exported = false)]
[IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
[IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
public class FirebaseNotificationService : FirebaseMessagingService, IOnCompleteListener
{
    // Channel ids for the notifications built here: a message whose channel id equals
    // CHANNEL_ID_CHIME uses the chime channel and sound, and any other message uses the default
    // channel.
    internal static readonly string CHANNEL_ID_DEFAULT = "bz_reisadvies_channel";
    internal static readonly string CHANNEL_ID_CHIME = $"{CHANNEL_ID_DEFAULT}_chime";
    internal static readonly string CHANNEL_NAME = "Notificaties";
    
    public override void OnCreate()
    {
        base.OnCreate();
        
        try
        {
            LogEntry(LogLevel.Info, "Attempting to retrieve current Firebase token");
            // Registers this service as the completion listener for the token request; a failure
            // to start the request is only logged, at Info level.
            FirebaseMessaging.Instance.GetToken().AddOnCompleteListener(this);
        }
        catch (Exception ex)
        {
            LogEntry(LogLevel.Info, $"Failed attempting to retrieve current Firebase token with exception: {ex?.Message}");
        }
    }
    
    public override void OnMessageReceived(RemoteMessage p0)
    {
        var message = string.Empty;
        var title = string.Empty;
        var channelId = string.Empty;
        var parameterData = new Dictionary<string, string>();
        var legacyMessage = false;
        var normalizedName = string.Empty;
        
        LogEntry(LogLevel.Info, $"Received Firebase Message: {p0?.From}");
        
        // The notification part takes precedence, supplying the body, title and channel id when it
        // is present.
        if (p0?.GetNotification() != null)
        {
            message = p0.GetNotification().Body;
            title = p0.GetNotification().Title;
            channelId = p0.GetNotification().ChannelId;
        }

        if (string.IsNullOrEmpty(message))
        {
            // Without a notification body, the text comes from the data payload. TryGetValue sets
            // message or normalizedName to null when its key is absent, and a message found here
            // marks the message as legacy.
            p0?.Data?.TryGetValue("message", out message);
            p0?.Data?.TryGetValue("normalizedName", out normalizedName);
            
            legacyMessage = !string.IsNullOrEmpty(message);
        }

        // A message with neither text nor title produces no notification and no stored data.
        if (string.IsNullOrEmpty(message) && string.IsNullOrEmpty(title))
        {
            return;
        }

        // Copies every data entry, for the background case that stores them.
        if (p0?.Data?.Count > 0)
        {
            foreach (var data in p0.Data)
            {
                parameterData.Add(data.Key, data.Value);
            }
        }
        
        // GetMyMemoryState fills in this process's importance. Anything other than Foreground
        // counts as background, including a visible but unfocused app.
        var myProcess = new ActivityManager.RunningAppProcessInfo();
        ActivityManager.GetMyMemoryState(myProcess);
        var currentlyInBackground = myProcess.Importance != Importance.Foreground;
        
        LogEntry(LogLevel.Info, $"Currently in background: {currentlyInBackground}");

        // Foreground wins over legacy: a legacy message that arrives while the app is in the
        // foreground goes to the local notification branch.
        if (legacyMessage && currentlyInBackground)
        {
            HandleLegacyNotification(message, normalizedName, channelId);
        }
        else if(!currentlyInBackground)
        {
            string countryId = string.Empty;
            // When Data lacks countryId, TryGetValue sets it to null, and
            // HandleForegroundLocalNotification then derives the notification id from the title
            // and message.
            p0.Data?.TryGetValue("countryId", out countryId);
            
            HandleForegroundLocalNotification(title, message, countryId, channelId);
        }
        else
        {
            // The title, message and data are kept for the app to pick up when it is opened from
            // the notification.
            NotificationConstants.IsOpeningAppFromNotification = true;
            NotificationConstants.PendingNotificationTitle = title;
            NotificationConstants.PendingNotificationMessage = message;
            NotificationConstants.PendingNotificationParameters = parameterData;
            
            LogEntry(LogLevel.Info, $"NotificationConstants values updated");
        }
    }

    public override void OnNewToken(string p0)
    {
        base.OnNewToken(p0);
        
        LogEntry(LogLevel.Info, "New Firebase Token retrieved");
		
        // Stores the token in the notification library's static property, where the rest of the
        // app reads it.
        BraroNix.Notification.Notification.NotificationToken = p0;
    }

    private void HandleLegacyNotification(string message, string normalizedName, string channelId)
    {
        LogEntry(LogLevel.Info, $"Showing legacy notification");
        
        try
        {
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.ClearTop);
            intent.PutExtra("message", message);
            intent.PutExtra("normalizedName", normalizedName);
            
            // The action differs per normalizedName, so intents for different names do not compare
            // as equal when Android matches pending intents.
            intent.SetAction($"unique_identifier_for_notification_{normalizedName}");
			
            // generate pending intent id
            int notificationId = normalizedName != null ? normalizedName.GetHashCode() : message.GetHashCode();
            
            bool chimeChannel = !string.IsNullOrEmpty(channelId) && channelId.Equals(CHANNEL_ID_CHIME);
            
            // set pending intent
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, notificationId, 
                intent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);
            
            // Raw sound resource from the app package, used only for the chime channel; on Android
            // 8 and later, the channel's own sound setting takes precedence over SetSound.
            var soundChimeUri = global::Android.Net.Uri.Parse($"android.resource://{AppInfo.PackageName}/raw/reisapp_chime_06");
            var soundUri = Settings.System.DefaultNotificationUri;

            AndroidX.Core.App.NotificationCompat.Builder notificationBuilder =
                new NotificationCompat.Builder(this, chimeChannel ? CHANNEL_ID_CHIME : CHANNEL_ID_DEFAULT) 
                    .SetSmallIcon(Resource.Drawable.small_icon_foreground) 
                    .SetContentTitle(message) 
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent) 
                    .SetSound(chimeChannel ? soundChimeUri : soundUri);

            NotificationManagerCompat notificationManager = NotificationManagerCompat.From(this);
            notificationManager.Notify(notificationId, notificationBuilder.Build());
        } 
        catch(Exception ex)
        {
            LogEntry(LogLevel.Error, $"Failed showing legacy notification with exception: {ex?.Message}");
        }
    }
    
    private void HandleForegroundLocalNotification(string title, string message, string countryId, string channelId)
    {
        LogEntry(LogLevel.Info, $"Showing local notification");
        
        try
        {
            // Create an intent that opens MainActivity
            Intent intent = new Intent(this, typeof(MainActivity));
            
            intent.SetFlags(ActivityFlags.ClearTop);
            intent.PutExtra("title", title);
            intent.PutExtra("message", message);
            intent.PutExtra("countryId", countryId);
            
            // Generate a notification ID
            var notificationId = countryId != null ? countryId.GetHashCode() : (title + " " + message).GetHashCode();
            
            bool chimeChannel = !string.IsNullOrEmpty(channelId) && channelId.Equals(CHANNEL_ID_CHIME);
            
            PendingIntent pendingIntent = PendingIntent.GetActivity(
                this,
                notificationId,
                intent,
                PendingIntentFlags.OneShot | PendingIntentFlags.Immutable
            );
            
            var soundChimeUri = global::Android.Net.Uri.Parse($"android.resource://{AppInfo.PackageName}/raw/reisapp_chime_06");
            var soundUri = Settings.System.DefaultNotificationUri;
            
            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(this, chimeChannel ? CHANNEL_ID_CHIME : CHANNEL_ID_DEFAULT)
                .SetSmallIcon(Resource.Drawable.small_icon_foreground)
                .SetContentTitle(title)
                .SetContentText(message) 
                .SetAutoCancel(true) 
                .SetContentIntent(pendingIntent) 
                .SetSound(chimeChannel ? soundChimeUri : soundUri);        

            NotificationManagerCompat notificationManager = NotificationManagerCompat.From(this);
            notificationManager.Notify(notificationId, notificationBuilder.Build());
        } 
        catch(Exception ex)
        {
            LogEntry(LogLevel.Error, $"Failed showing local notification with exception: {ex?.Message}");
        }
    }
    
    // A failure in the shared logger is caught, and the entry goes to the console fallback
    // instead.
    private void LogEntry(LogLevel logLevel, string logEntry)
    {
        try
        {
            if (!Logging.IsInitialized)
            {
                FallbackLogEntry(logLevel, logEntry);
            }
            else
            {
                Logging.Log(logLevel, logEntry);
            }
        }
        catch
        {
            FallbackLogEntry(logLevel, logEntry);
        }
    }
    
    private void FallbackLogEntry(LogLevel logLevel, string logEntry)
    {
        // Writes to the console only when tracing is enabled; otherwise the entry is dropped.
        if (Constants.AppSettingsConstants.EnableTracing)
        {
            Console.WriteLine($"[FENVOVEL][{logLevel}] {logEntry}");
        }
    }
}
