// Stand-in for the NuGet package FFImageLoading.Maui (namespace FFImageLoading.Transformations): the
// transformations a CachedImage lists. They hold their settings; nothing here draws pixels, so they
// are not applied.
namespace FFImageLoading.Transformations;

public interface ITransformation
{
}

/// <summary>Rounds the image's corners by Radius.</summary>
public class RoundedTransformation : ITransformation
{
    public double Radius { get; set; }
}
