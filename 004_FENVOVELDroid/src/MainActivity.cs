/*
 * Starts the Android app. On creation the activity stores itself as a shared instance and copies
 * any notification data from the launching intent into static pending-notification fields. It then
 * initializes the platform and UI libraries, registers the notification channels, and loads the
 * cross-platform App with a collection of native service implementations. The notification data is
 * stored before LoadApplication runs. Permission results go to Xamarin.Essentials before the base
 * handling.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Com.Syncfusion.Listview;
using Forms9Patch;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Droid.Services;
using FENVOVEL.Services.Interfaces;
using System.Collections.Generic;
using Xamarin.Forms;
using static FFImageLoading.Forms.Platform.CachedImageRenderer;
using static Forms9Patch.Settings;
using static Syncfusion.XForms.Android.PopupLayout.SfPopupLayoutRenderer;

namespace FENVOVEL.Droid
{
    /// <summary>
    /// SingleInstance keeps one activity instance. The listed configuration changes (screen size,
    /// orientation, locale) are delivered to the running activity instead of recreating it.
    /// </summary>
    [Activity(Label = "Reisapp", Theme = "@style/MainTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleInstance, Exported = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Locale)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Assigned in OnCreate, so it stays null until the first OnCreate has run.
        /// </summary>
        internal static MainActivity Instance { get; private set; }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Instance = this;

            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // Runs before any library initialization. It only reads the Intent extras and writes
            // static fields.
            CheckForNotification();


            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Android.Glide.Forms.Init(this);
            Xamarin.FormsMaps.Init(this, savedInstanceState);
            CarouselView.FormsPlugin.Droid.CarouselViewRenderer.Init();
            BraroNix.BraroNix.Initialize(this, savedInstanceState, Constants.AppSettingsConstants.BraroNixConfiguration, new Utils.Logger());
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            FFImageLoading.Forms.Platform.CachedImageRenderer.InitImageViewHandler();
            Syncfusion.XForms.Android.PopupLayout.SfPopupLayoutRenderer.Init();
            Forms9Patch.Droid.Settings.Initialize(this);
            // Channels exist before LoadApplication, so notifications posted from the shared app
            // already have a channel on API 26 and above.
            CreateNotificationChannel();
            // App receives the service collection itself, not a built provider.
            LoadApplication(new App(CreateServiceCollection()));
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials needs this callback to finish the permission requests it started.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        /// <summary>
        /// Maps each of the four native service interfaces to its Android implementation as a
        /// singleton, so one instance is shared per provider.
        /// </summary>
        IServiceCollection CreateServiceCollection()
        {
            var services = new ServiceCollection();
            services.AddSingleton<INativeService, NativeService>();
            services.AddSingleton<INativeNotificationService, NativeNotificationService>();
            services.AddSingleton<IA11yService, A11yService>();
            services.AddSingleton<INativeTranslationService, NativeTranslationsService>();
            return services;
        }

        void CheckForNotification()
        {
            // A missing extra becomes an empty string, so the single IsNullOrEmpty check below
            // covers both absent and empty values.
            var title = Intent.HasExtra("title") ? Intent.GetStringExtra("title") : string.Empty;
            var message = Intent.HasExtra("message") ? Intent.GetStringExtra("message") : string.Empty;
            // Data is recorded only when there is a title or a message. For example, an intent
            // carrying only countryId stores nothing and leaves the earlier static values in
            // place.
            if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(message))
            {
                var countryId = Intent.HasExtra("countryId") ? Intent.GetStringExtra("countryId") : string.Empty;
                var location = Intent.HasExtra("normalizedName") ? Intent.GetStringExtra("normalizedName") : string.Empty;
                Constants.NotificationConstants.PendingNotificationTitle = title;
                Constants.NotificationConstants.PendingNotificationMessage = message;
                // A new dictionary replaces any earlier parameters. Each key is added at most
                // once, so Add cannot throw on a duplicate.
                Constants.NotificationConstants.PendingNotificationParameters = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(countryId))
                {
                    Constants.NotificationConstants.PendingNotificationParameters.Add("countryId", countryId);
                }
                if (!string.IsNullOrEmpty(location))
                {
                    Constants.NotificationConstants.PendingNotificationParameters.Add("normalizedName", location);
                }

            }


        }


        void CreateNotificationChannel()
        {

            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification 
                // channel on older versions of Android.
                return;
            }

            var channelDefault = new NotificationChannel(FirebaseNotificationService.CHANNEL_ID_DEFAULT, FirebaseNotificationService.CHANNEL_NAME, NotificationImportance.Default)
            {
                Description = "Firebase Cloud Messages appear in this channel"
            };


            // Marks the custom sound as a notification sonification, so it plays through the
            // notification audio path.
            AudioAttributes attributes = new AudioAttributes.Builder().SetContentType(AudioContentType.Sonification).SetUsage(AudioUsageKind.Notification).Build();
            var channelChime = new NotificationChannel(FirebaseNotificationService.CHANNEL_ID_CHIME, FirebaseNotificationService.CHANNEL_NAME, NotificationImportance.Default)
            {
                Description = "Firebase Cloud Messages appear in this channel with a custom notification sound"
            };
            // Builds a resource URI from the package name that points to the raw resource
            // reisapp_chime_06.
            channelChime.SetSound(Android.Net.Uri.Parse("android.resource://" + Xamarin.Essentials.AppInfo.PackageName + "/raw/reisapp_chime_06"), attributes);


            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            // The two channels share a display name but have different IDs, so users see two
            // entries with the same name in the system settings.
            notificationManager.CreateNotificationChannel(channelDefault);
            notificationManager.CreateNotificationChannel(channelChime);


        }
    }
}
