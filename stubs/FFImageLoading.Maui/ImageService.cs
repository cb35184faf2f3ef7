// Stand-in for the NuGet package FFImageLoading.Maui (namespace FFImageLoading): ImageService downloads
// an image from a URL with HttpClient and hands the bytes back as a stream. It does not decode or
// re-encode images: AsPNGStreamAsync returns the bytes as the server sent them.
namespace FFImageLoading;

public class ImageService
{
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(30) };

    public static ImageService Instance { get; } = new();

    /// <summary>Starts a load of the image at <paramref name="url"/>; nothing is fetched until it is awaited.</summary>
    public ImageLoadRequest LoadUrl(string url) => new(url);

    internal static async Task<byte[]> DownloadAsync(string url, CancellationToken cancellationToken = default)
    {
        using var response = await Http.GetAsync(url, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false);
    }
}

public class ImageLoadRequest
{
    private readonly string _url;

    internal ImageLoadRequest(string url) => _url = url;

    /// <summary>Downloads the image and returns its bytes in a stream positioned at 0; throws when the download fails.</summary>
    public async Task<Stream> AsPNGStreamAsync()
    {
        return new MemoryStream(await ImageService.DownloadAsync(_url).ConfigureAwait(false), writable: false);
    }
}

public static class StreamExtensions
{
    /// <summary>Reads the rest of the stream into an array.</summary>
    public static byte[] ToByteArray(this Stream stream)
    {
        if (stream is MemoryStream memory && memory.Position == 0)
            return memory.ToArray();
        using var copy = new MemoryStream();
        stream.CopyTo(copy);
        return copy.ToArray();
    }
}
