/*
 * Reports and requests the notification permission through the current activity's
 * NotificationManagerCompat, prompting via Xamarin.Essentials only on Android 13 and later when
 * notifications are off.
 */
using System;
using System.Threading.Tasks;
using BraroNix.SystemInfo;
using Android;
using AndroidX.Core.App;
using FENVOVEL.Services.Interfaces;
using Xamarin.Essentials;

namespace FENVOVEL.Droid.Services
{
    public class NativeNotificationService : INativeNotificationService
    {
        /// <summary>
        /// On API 33+ the result follows the user's answer to the prompt; on older versions no
        /// prompt is shown and the current enabled state is returned, so notifications switched off
        /// in settings give false.
        /// </summary>
        public async Task<bool> RequestPermissionsAsync()
        {
            bool notificationsEnabled = NotificationManagerCompat.From(SystemInfo.CurrentActivity).AreNotificationsEnabled();

            // Ask for permissions on Android 13+ (API level 33+):
            // only applicable if permissions where not already granted before
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Tiramisu &&
                !notificationsEnabled)
            {
                // Check and request notification permission
                if (await Permissions.RequestAsync<PostNotifications>() == PermissionStatus.Granted)
                {
                    // notification is granted 
                    notificationsEnabled = true;
                }
                else
                {
                    // notification is not granted
                    notificationsEnabled = false;
                }
            }

            return notificationsEnabled;
        }

        public async Task<bool> IsNotificationPermissionGrantedAsync()
        {
            // Only reads the current state, without prompting; Task.FromResult wraps a value
            // computed synchronously.
            return await Task.FromResult(NotificationManagerCompat.From(SystemInfo.CurrentActivity).AreNotificationsEnabled());
        }

        /// <summary>
        /// Custom permission type that lets Permissions.RequestAsync ask for POST_NOTIFICATIONS,
        /// marked as a runtime permission so the user is prompted.
        /// </summary>
        private class PostNotifications: Xamarin.Essentials.Permissions.BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[]
            {
#pragma warning disable XA0001
                ("android.permission.POST_NOTIFICATIONS", true)
#pragma warning restore XA0001
            };
        }
    }
}
