// Stand-in for the NuGet package FFImageLoading.Maui: UseFFImageLoading registers the shared
// ImageService with the app's services. CachedImage needs no handler of its own: it is an Image.
using FFImageLoading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace FFImageLoading.Maui;

public static class MauiAppBuilderExtensions
{
    public static MauiAppBuilder UseFFImageLoading(this MauiAppBuilder builder)
    {
        builder.Services.AddSingleton(ImageService.Instance);
        return builder;
    }
}
