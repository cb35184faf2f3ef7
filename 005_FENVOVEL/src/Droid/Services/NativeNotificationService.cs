/*
 * Checks and requests the Android notification permission. It uses NotificationManagerCompat to
 * see whether notifications are enabled, and MAUI Permissions with a private permission type to
 * ask for POST_NOTIFICATIONS.
 */
using Android;
using BraroNix.SystemInfo;
using AndroidX.Core.App;
using Microsoft.Maui.ApplicationModel;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Droid.Services;

public class NativeNotificationService : INativeNotificationService
{
    public async Task<bool> RequestPermissionsAsync()
    {
        var currentActivity = SystemInfo.CurrentActivity;
        var permissionGranted = NotificationManagerCompat.From(currentActivity).AreNotificationsEnabled();
        
        // Only Android 13 (API 33) and later have a runtime notification permission, so older
        // versions return the enabled state unchanged.
        if ((int)global::Android.OS.Build.VERSION.SdkInt >= 33
            && !permissionGranted)
        {
            // request android.permission.POST_NOTIFICATIONS on android devices
            PermissionStatus status = await Permissions.RequestAsync<PostNotifications>();
            
            // Any status other than Granted, such as Denied or Restricted, reports false.
            if (status == PermissionStatus.Granted)
                permissionGranted = true;
            else
                permissionGranted = false;
        }
        
        return permissionGranted;
    }

    public async Task<bool> IsNotificationPermissionGrantedAsync()
    {
        var currentActivity = SystemInfo.CurrentActivity;
        var permissionGranted = NotificationManagerCompat.From(currentActivity).AreNotificationsEnabled();
        // The result is computed synchronously and wrapped in a task to fit the async interface.
        return await Task.FromResult(permissionGranted);
    }

    private class PostNotifications : Permissions.BasePlatformPermission
    {
        /// <summary>
        /// isRuntime true makes MAUI request the permission from the user at runtime rather than
        /// only checking the manifest.
        /// </summary>
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
            new List<(string androidPermission, bool isRuntime)>
            {
                (Manifest.Permission.PostNotifications, true)
            }.ToArray();
    }
}
