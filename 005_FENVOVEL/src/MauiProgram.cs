#if ANDROID
using BraroNix.Android.Handlers;
#endif
using BraroNix;
using BraroNix.Configuration;
using BraroNix.Network;
using BraroNix.SystemInfo;
using Microsoft.Extensions.Logging;
#if ANDROID
using FENVOVEL.Android.CustomRenderers;
using FENVOVEL.Android.Handlers;
#endif
using FENVOVEL.Constants;
using FENVOVEL.Services;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Elements;
using FFImageLoading.Maui;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Maui;
using Plugin.StoreReview;
using Microsoft.Maui.LifecycleEvents;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Maps.Handlers;
#if ANDROID
using Android.Gms.Common;
using Android.Gms.Maps;
#endif

namespace FENVOVEL;

public static class MauiProgram
{
    /// <summary>
    /// Builds the app: BraroNix first (App and its services read it), the libraries the pages use,
    /// then every service. The platform registers the services that only it can implement
    /// (INativeService, INativeNotificationService, IA11yService, INativeTranslationService): on
    /// Android the Droid classes, elsewhere the host passes them in.
    /// </summary>
    public static MauiApp CreateMauiApp(Action<IServiceCollection>? registerPlatformServices = null)
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseBraroNix(AppSettingsConstants.BraroNixInternalStoragePassword, logger: new Utils.Logger())
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .UseFFImageLoading()
            .UseMauiMapsWithLatestRenderer();

        var services = builder.Services;
        services.AddSingleton<IDatabaseService, DatabaseService>();
        services.AddSingleton<ISettingsService, SettingsService>();
        services.AddSingleton<IPreferredLanguageService, PreferredLanguageService>();
        services.AddSingleton<ITranslationService, TranslationService>();
        services.AddSingleton<INavigationService, NavigationService>();
        services.AddSingleton<IDialogService, DialogService>();
        services.AddSingleton<IAnalyticsService, AnalyticsService>();
        services.AddSingleton<IDataService, DataService>();
        services.AddSingleton<ICountriesService, CountriesService>();
        services.AddSingleton<INotificationService, NotificationService>();
        services.AddSingleton<ILifecycleService, LifecycleService>();
        services.AddSingleton<IBusinessService, BusinessService>();
        services.AddSingleton<ICertificatePinningCheckService, CertificatePinningCheckService>();
        services.AddSingleton<IHyperlinkService, HyperlinkService>();
        services.AddSingleton<IHyphenationService, HyphenationService>();
        services.AddSingleton<IReceiptService, ReceiptService>();
        services.AddSingleton<IWorldMapService, WorldMapService>();
#if ANDROID
        services.AddSingleton<INativeService, Droid.Services.NativeService>();
        services.AddSingleton<INativeNotificationService, Droid.Services.NativeNotificationService>();
        services.AddSingleton<IA11yService, Droid.Services.A11yService>();
        services.AddSingleton<INativeTranslationService, Droid.Services.NativeTranslationsService>();
#endif
        registerPlatformServices?.Invoke(services);

        return builder.Build();
    }

    /// <summary>
    /// Registers the MAUI map handlers and, on Android activity creation, asks for the latest
    /// Google Maps renderer.
    /// </summary>
    public static MauiAppBuilder UseMauiMapsWithLatestRenderer(this MauiAppBuilder builder)
    {
        builder
            .ConfigureMauiHandlers(handlers =>
            {
                handlers.AddMauiMaps();
            })
#if ANDROID
            .ConfigureLifecycleEvents(events =>
            {
                events.AddAndroid(android => android.OnCreate((a, b) =>
                {
                    // Hands the activity's saved-state bundle to the map handler; it is null on a
                    // fresh start.
                    MapHandler.Bundle = b;
                    // Any result other than Success skips renderer initialization without logging
                    // anything.
                    if (GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(a) == ConnectionResult.Success)
                    {
                        try
                        {
                            MapsInitializer.Initialize(a, MapsInitializer.Renderer.Latest, null);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"Google Play Services Not Found");
                            Console.WriteLine($"Exception: {ex}");
                        }
                    }
                }));
            })
#endif
            ;

        return builder;
    }
}
