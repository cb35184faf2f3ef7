// Stand-in for the NuGet package CommunityToolkit.Maui: UseMauiCommunityToolkit on the app builder.
// Popups here are plain modal pages, so nothing has to be registered; the builder is returned as is.
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui;

public static class AppHostBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
    {
        ArgumentNullException.ThrowIfNull(builder);
        return builder;
    }
}
