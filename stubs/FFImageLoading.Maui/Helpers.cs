// Stand-in for the NuGet package FFImageLoading.Maui (namespace FFImageLoading.Helpers): the logger
// interface the app's Logger implements so image loading can log through it.
namespace FFImageLoading.Helpers;

public interface IMiniLogger
{
    void Debug(string message);

    void Error(string errorMessage);

    void Error(string errorMessage, Exception ex);
}
