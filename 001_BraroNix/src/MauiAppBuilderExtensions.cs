using System;
using BraroNix.Configuration;
using BraroNix.Logging;
using BraroNix.RemoteConfig;
using BraroNix.Security;
#if ANDROID
using Firebase;
#endif
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;
#if ANDROID
using Plugin.Firebase.Core.Platforms.Android;
#endif

namespace BraroNix
{
    /// <summary>
    /// MauiAppBuilderExtensions
    /// 
    /// AppComponents MAUI Android / Apple initialization
    /// </summary>
    public static class MauiAppBuilderExtensions
    {
        /// <summary>
        /// UseBraroNix
        /// 
        /// BraroNix initialization for Android and Apple
        /// </summary>
        /// <param name="builder">MauiAppBuilder</param>
        /// <param name="internalStoragePassword">Internal storage password, used to unlock access to BraroNix data on disk (API keys, Configuration)</param>
        /// <param name="useInternalUrls">Use internal (Test) urls / backends of the other components. Simply flips one bool. DO NOT SHIP WITH USE INTERNAL URLS (TRUE). FOR INTERNAL USE ONLY!</param>
        /// <param name="configure">BraroNix configuration override</param>
        /// <param name="logger">Logger interface, used to receive log messages</param>
        /// <param name="remoteConfigPublicKey">
        /// Remote Config public key. Raw Certificate / signature ECD256 public key.
        /// 
        /// E.g: byte[] remoteConfigPublicKey = new byte[] { 0x00, 0x01, ... };
        /// </param>
        /// <returns>MauiAppBuilder instance</returns>
        public static MauiAppBuilder UseBraroNix(this MauiAppBuilder builder, ObfuscatedConst internalStoragePassword, bool useInternalUrls = false, Action<BraroNixConfiguration>? configure = null, ILogger? logger = null, byte[]? remoteConfigPublicKey = default)
        {
            
            // Firebase is only registered when a key is given, because remote config is unusable
            // without a key to verify its signed values.
#if ANDROID
            if (remoteConfigPublicKey != null)
            {
                builder.RegisterFirebaseServices();
            }
#endif
            var configuration = new BraroNixConfiguration(internalStoragePassword, useInternalUrls)
            {
                RemoteConfigPublicKey = remoteConfigPublicKey
            };
            // Runs after the constructor defaults, so the caller can override any of them.
            configure?.Invoke(configuration);

            BraroNix.Initialize(configuration, logger);

#if ANDROID
            // Activity hooks keep CurrentActivity pointed at the foreground activity for context
            // and display queries.
            builder.ConfigureLifecycleEvents(static lifecycle => lifecycle
                .AddAndroid(static android => android
                    .OnCreate(async static (activity, _) =>
                        {

                            BraroNix.SetCurrentActivity(activity);

                            // NamedFontSizeService
                            NamedFontSize.NamedFontSizeService.InitializeOrUpdate();

                            // Initialize services
                            await Initialize();
                        }
                    )
                    .OnPause(static (activity) =>
                    {
                        BraroNix.SetCurrentActivity(activity);
                    })
                    .OnResume(static activity =>
                    {
                        BraroNix.SetCurrentActivity(activity);
                    })
                )
            );
#else
            // No activity here: the services start at once.
            _ = Initialize();
#endif
            return builder;
        }

        /// <summary>
        /// Any failure is logged and swallowed so remote configuration problems never crash
        /// activity creation; the built-in pins stay active.
        /// </summary>
        private static async Task Initialize()
        {
            try
            {
                // Remote config
                if (BraroNix.BraroNixConfiguration.RemoteConfigPublicKey != null)
                {
                    await RemoteConfigService.Initialize();

                    // Load pins from remote config when enabled
                    if (BraroNix.BraroNixConfiguration.LoadPinsOnLoad)
                    {
                        await BraroNix.LoadPinsFromRemoteConfig();
                    }
                }

            }
            catch (Exception ex)
            {
                Logging.Logging.Log(LogLevel.Error, ex.ToString());
            }
        }

#if ANDROID
        /// <summary>
        /// RegisterFirebaseServices
        /// 
        /// Register Firebase features
        /// </summary>
        /// <param name="builder">MauiAppBuilder</param>
        private static void RegisterFirebaseServices(this MauiAppBuilder builder)
        {
            builder.ConfigureLifecycleEvents(static lifecycle => lifecycle
            .AddAndroid(static android => android
                .OnCreate(
                    static (activity, _) =>
                        // Initialize cross platform firebase
                        CrossFirebase.Initialize(activity)
                    )
                )
            );
        }
#endif
    }
}
