#if ANDROID
using BraroNix.Android.Handlers;
#endif
using BraroNix.Configuration;
using BraroNix.Network;
using BraroNix.SystemInfo;
using Microsoft.Extensions.Logging;
#if ANDROID
using FENVOVEL.Android.CustomRenderers;
using FENVOVEL.Android.Handlers;
#endif
using FENVOVEL.Constants;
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
