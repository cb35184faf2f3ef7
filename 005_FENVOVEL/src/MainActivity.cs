/*
 * Android launcher activity that, before MAUI starts, copies any notification title, message and
 * routing extras from the launching intent into static pending-notification fields on
 * NotificationConstants. It then initializes MAUI's Platform helper and registers two notification
 * channels, and only after that lets the base class build the app. Permission results go to the
 * Platform helper before the base handling. SetStatusbarStyle is public so other code can switch
 * between full-screen with a transparent status bar and a normal layout with a dark blue status
 * bar.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using FENVOVEL.Constants;
using FENVOVEL.Droid.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui;
using Color = Android.Graphics.Color;
using Uri = Android.Net.Uri;

namespace FENVOVEL;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleInstance, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    protected override void OnCreate(Bundle savedInstanceState)
    {
        // Runs before base.OnCreate so the pending notification fields are already filled when the
        // MAUI app and its pages are built.
        CheckForNotification();

        Platform.Init(this, savedInstanceState);
        CreateNotificationChannel();

        base.OnCreate(savedInstanceState);
    }

    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
    {
        Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
    }

    private void CheckForNotification()
    {
        string title = Intent.HasExtra("title") ? Intent.GetStringExtra("title") : string.Empty;
        string message = Intent.HasExtra("message") ? Intent.GetStringExtra("message") : string.Empty;

        // Routing extras are read only when a title or message exists; otherwise the pending
        // fields keep whatever they held before.
        if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(message))
        {
            string countryId = Intent.HasExtra("countryId") ? Intent.GetStringExtra("countryId") : string.Empty;
            string normalizedName = Intent.HasExtra("normalizedName") ? Intent.GetStringExtra("normalizedName") : string.Empty;

            NotificationConstants.PendingNotificationTitle = title;
            NotificationConstants.PendingNotificationMessage = message;
            // A new dictionary each time, so parameters from an earlier notification do not carry
            // over. Empty countryId or normalizedName values are left out instead of being stored
            // as empty strings.
            NotificationConstants.PendingNotificationParameters = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(countryId))
            {
                NotificationConstants.PendingNotificationParameters.Add("countryId", countryId);
            }

            if (!string.IsNullOrEmpty(normalizedName))
            {
                NotificationConstants.PendingNotificationParameters.Add("normalizedName", normalizedName);
            }
        }
    }

    private void CreateNotificationChannel()
    {
        // Notification channels exist only from Android 8.0 (API 26); earlier versions return here
        // and create no channels.
        if (Build.VERSION.SdkInt < BuildVersionCodes.O)
        {
            return;
        }

        NotificationChannel notificationChannel = new NotificationChannel(FirebaseNotificationService.CHANNEL_ID_DEFAULT, FirebaseNotificationService.CHANNEL_NAME, NotificationImportance.Default)
        {
            Description = $"Firebase Cloud Messages appear in this channel"
        };

        AudioAttributes audioAttributes = new AudioAttributes.Builder().SetContentType(AudioContentType.Sonification).SetUsage(AudioUsageKind.Notification).Build();

        // Uses the same display name as the default channel, so the two channels differ only by
        // ID, description and sound.
        NotificationChannel notificationChannel2 = new NotificationChannel(FirebaseNotificationService.CHANNEL_ID_CHIME, FirebaseNotificationService.CHANNEL_NAME, NotificationImportance.Default)
        {
            Description = $"Firebase Cloud Messages appear in this channel with a custom notification sound"
        };
        // The sound is a raw resource addressed by an android.resource URI built from the running
        // package name.
        notificationChannel2.SetSound(Uri.Parse($"android.resource://{AppInfo.PackageName}/raw/reisapp_chime_06"), audioAttributes);

        NotificationManager notificationManager = GetSystemService(NotificationService) as NotificationManager;
        notificationManager.CreateNotificationChannel(notificationChannel);
        notificationManager.CreateNotificationChannel(notificationChannel2);
    }

    public void SetStatusbarStyle(bool setFullscreen = false)
    {
        SetFullscreen(setFullscreen);

        // Full-screen mode stops here so the colour set below does not replace the transparent
        // status bar set by SetFullscreen.
        if (setFullscreen)
        {
            return;
        }

        Window?.SetFlags(WindowManagerFlags.LayoutInScreen, WindowManagerFlags.LayoutInScreen);
        // Alpha 225 of 255 makes the dark blue (0, 51, 102) slightly translucent.
        Window?.SetStatusBarColor(Color.Argb(225, 0, 51, 102));
    }

    private void SetFullscreen(bool useFullscreen)
    {
        if (Window == null)
        {
            return;
        }

        // true lays content out as if the navigation bar were hidden; false lays it out behind the
        // status bar. Either way the assignment below replaces all earlier visibility flags
        // instead of adding to them.
        SystemUiFlags uI_Options = useFullscreen ? SystemUiFlags.LayoutHideNavigation : SystemUiFlags.LayoutFullscreen;
        Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uI_Options;
        if (useFullscreen)
        {
            Window.SetStatusBarColor(Color.Transparent);
        }
    }
}
