// Stand-in for the app's content server (the backend behind AppSettingsConstants.BackendBaseUrl, which
// DataService calls as api/v2/... for Dutch and api/en/v2/... for every other language) and for its
// files host (AppSettingsConstants.FilesBaseUrl: country maps and flags, the world-map images and the
// world-map HTML zip that WorldMapService downloads). Neither can be reached here.
//
// A small HTTP/1.1 server on 127.0.0.1 that serves a data folder: every GET (or HEAD) path maps to a
// file in that folder, first as it is, then with ".json" added, so
//   api/v2/countries               -> <data>/api/v2/countries.json
//   api/v2/countries/lastmodified  -> <data>/api/v2/countries/lastmodified.json
//   api/v2/country/3               -> <data>/api/v2/country/3.json
//   files/worldmap/worldmap.png    -> <data>/files/worldmap/worldmap.png
// Answers carry Last-Modified (the file's write time); a request whose If-Modified-Since is not older
// than that gets 304 without a body; a missing file gets 404. Content-Type follows the extension.
//
// Use from code:  using var server = Stubs.ContentServer.Start(dataFolder, port: 0);  server.BaseUrl
// ("http://127.0.0.1:<port>/") is what AppSettingsConstants.BackendBaseUrl and FilesBaseUrl are set to.

using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Stubs;

/// <summary>One request the server answered (for tests: which paths the app asked for, with which
/// If-Modified-Since, and what it got).</summary>
public sealed record ContentServerRequest(
    DateTime TimeUtc,
    string Method,
    string Path,
    string? IfModifiedSince,
    int StatusCode,
    string? FilePath);

/// <summary>The content API and files host of the app, served from a data folder on 127.0.0.1.</summary>
public sealed class ContentServer : IDisposable
{
    private static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(30);

    private static readonly Dictionary<string, string> ContentTypes = new(StringComparer.OrdinalIgnoreCase)
    {
        [".json"] = "application/json; charset=utf-8",
        [".png"] = "image/png",
        [".jpg"] = "image/jpeg",
        [".jpeg"] = "image/jpeg",
        [".gif"] = "image/gif",
        [".svg"] = "image/svg+xml",
        [".zip"] = "application/zip",
        [".html"] = "text/html; charset=utf-8",
        [".htm"] = "text/html; charset=utf-8",
        [".css"] = "text/css; charset=utf-8",
        [".js"] = "text/javascript; charset=utf-8",
        [".txt"] = "text/plain; charset=utf-8",
        [".pdf"] = "application/pdf",
    };

    private readonly TcpListener _listener;
    private readonly CancellationTokenSource _cts = new();
    private readonly ConcurrentQueue<ContentServerRequest> _requests = new();
    private readonly ConcurrentDictionary<TcpClient, byte> _clients = new();
    private readonly Task _acceptLoop;
    private int _disposed;

    private ContentServer(string dataFolder, int port)
    {
        DataFolder = Path.GetFullPath(dataFolder);
        if (!Directory.Exists(DataFolder))
            throw new DirectoryNotFoundException($"ContentServer data folder not found: {DataFolder}");

        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        BaseUrl = $"http://127.0.0.1:{Port}/";
        _acceptLoop = Task.Run(AcceptLoopAsync);
    }

    /// <summary>Starts serving <paramref name="dataFolder"/> (null: <see cref="SampleDataFolder"/>) on
    /// 127.0.0.1 at <paramref name="port"/> (0: a free port the system picks).</summary>
    public static ContentServer Start(string? dataFolder = null, int port = 0) =>
        new(dataFolder ?? SampleDataFolder, port);

    /// <summary>"http://127.0.0.1:&lt;port&gt;/": the value for both AppSettingsConstants.BackendBaseUrl
    /// and AppSettingsConstants.FilesBaseUrl (the API lives under api/, the files under files/).</summary>
    public string BaseUrl { get; }

    public Uri BaseUri => new(BaseUrl);

    public int Port { get; }

    /// <summary>The full path of the folder being served.</summary>
    public string DataFolder { get; }

    /// <summary>Raised after each answered request (on a thread-pool thread).</summary>
    public event Action<ContentServerRequest>? RequestServed;

    /// <summary>Every request answered so far, oldest first.</summary>
    public IReadOnlyList<ContentServerRequest> Requests => _requests.ToArray();

    public void ClearRequests() => _requests.Clear();

    /// <summary>
    /// The sample data set that goes with this stand-in: the copy in the output folder
    /// (ContentServerData/, copied there by the build of this project and of projects referencing it),
    /// else stubs/ContentServer/data found by walking up from the output folder or the working folder.
    /// </summary>
    public static string SampleDataFolder
    {
        get
        {
            var copied = Path.Combine(AppContext.BaseDirectory, "ContentServerData");
            if (Directory.Exists(copied))
                return copied;

            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "stubs", "ContentServer", "data");
                    if (Directory.Exists(candidate))
                        return candidate;
                    candidate = Path.Combine(dir.FullName, "data");
                    if (dir.Name == "ContentServer" && Directory.Exists(candidate))
                        return candidate;
                }
            }

            throw new DirectoryNotFoundException("The ContentServer sample data folder (stubs/ContentServer/data) was not found.");
        }
    }

    /// <summary>Copies a data folder (default: the sample data) to <paramref name="destinationFolder"/>,
    /// so a test can change files (and their times) without touching the sample.</summary>
    public static string CopyDataFolder(string destinationFolder, string? sourceFolder = null)
    {
        sourceFolder = Path.GetFullPath(sourceFolder ?? SampleDataFolder);
        foreach (var file in Directory.EnumerateFiles(sourceFolder, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(destinationFolder, Path.GetRelativePath(sourceFolder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            File.Copy(file, target, overwrite: true);
            File.SetLastWriteTimeUtc(target, File.GetLastWriteTimeUtc(file));
        }
        return Path.GetFullPath(destinationFolder);
    }

    /// <summary>
    /// The file a request path maps to, or null (404). The path is taken relative to the data folder
    /// ("/api/v2/countries?x=1" and "api/v2/countries" are the same); the file itself wins, else the
    /// path with ".json" added. Paths that would leave the data folder map to nothing.
    /// </summary>
    public string? MapToFile(string requestPath)
    {
        var path = requestPath;
        if (Uri.TryCreate(path, UriKind.Absolute, out var absolute) &&
            (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps))
            path = absolute.AbsolutePath;

        var cut = path.IndexOfAny(['?', '#']);
        if (cut >= 0)
            path = path[..cut];

        string decoded;
        try { decoded = Uri.UnescapeDataString(path); }
        catch (UriFormatException) { return null; }

        var segments = decoded.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (segments.Length == 0 || segments.Any(s => s is "." or ".." || s.Contains('\\') || s.Contains(':')))
            return null;

        var relative = Path.Combine(segments);
        var full = Path.GetFullPath(Path.Combine(DataFolder, relative));
        var root = DataFolder.EndsWith(Path.DirectorySeparatorChar) ? DataFolder : DataFolder + Path.DirectorySeparatorChar;
        if (!full.StartsWith(root, StringComparison.Ordinal))
            return null;

        if (File.Exists(full))
            return full;
        if (File.Exists(full + ".json"))
            return full + ".json";
        return null;
    }

    public void Dispose()
    {
        if (Interlocked.Exchange(ref _disposed, 1) != 0)
            return;

        _cts.Cancel();
        try { _listener.Stop(); } catch { /* already stopped */ }
        foreach (var client in _clients.Keys)
        {
            try { client.Close(); } catch { /* already closed */ }
        }
        try { _acceptLoop.Wait(TimeSpan.FromSeconds(5)); } catch { /* the loop ends with the listener */ }
        _cts.Dispose();
    }

    private async Task AcceptLoopAsync()
    {
        while (!_cts.IsCancellationRequested)
        {
            TcpClient client;
            try
            {
                client = await _listener.AcceptTcpClientAsync(_cts.Token);
            }
            catch
            {
                break; // stopped
            }

            _clients.TryAdd(client, 0);
            _ = Task.Run(async () =>
            {
                try { await HandleConnectionAsync(client); }
                catch { /* a broken connection only ends that connection */ }
                finally
                {
                    _clients.TryRemove(client, out _);
                    client.Dispose();
                }
            });
        }
    }

    /// <summary>Answers requests on one connection until the client closes it, asks to close it, or
    /// stays idle longer than <see cref="IdleTimeout"/>.</summary>
    private async Task HandleConnectionAsync(TcpClient client)
    {
        client.NoDelay = true;
        var stream = client.GetStream();
        // Latin-1 maps bytes to chars one to one, so header bytes read back unchanged.
        using var reader = new StreamReader(stream, Encoding.Latin1, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true);

        while (!_cts.IsCancellationRequested)
        {
            using var idle = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token);
            idle.CancelAfter(IdleTimeout);

            string? requestLine;
            try
            {
                requestLine = await reader.ReadLineAsync(idle.Token);
                // Tolerate stray empty lines between requests (RFC 9112, 2.2).
                while (requestLine is { Length: 0 })
                    requestLine = await reader.ReadLineAsync(idle.Token);
            }
            catch (OperationCanceledException) { return; }
            if (requestLine == null)
                return;

            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string? line;
            while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync(idle.Token)))
            {
                var colon = line.IndexOf(':');
                if (colon > 0)
                    headers[line[..colon].Trim()] = line[(colon + 1)..].Trim();
            }
            if (line == null)
                return;

            var parts = requestLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3 || !parts[2].StartsWith("HTTP/1.", StringComparison.Ordinal))
            {
                await WriteResponseAsync(stream, "GET", 400, "Bad Request", TextBody("Bad request"), "text/plain; charset=utf-8", null, keepAlive: false);
                return;
            }

            var method = parts[0].ToUpperInvariant();
            var target = parts[1];
            var keepAlive = parts[2] == "HTTP/1.1"
                ? !HeaderHas(headers, "Connection", "close")
                : HeaderHas(headers, "Connection", "keep-alive");

            // Requests to this server carry no body, but skip one if a client sends it anyway.
            if (headers.TryGetValue("Content-Length", out var contentLength) && int.TryParse(contentLength, out var bodyLength) && bodyLength > 0)
            {
                var skip = new char[bodyLength];
                var read = 0;
                while (read < bodyLength)
                {
                    var n = await reader.ReadAsync(skip.AsMemory(read, bodyLength - read), idle.Token);
                    if (n == 0) return;
                    read += n;
                }
            }

            headers.TryGetValue("If-Modified-Since", out var ifModifiedSince);
            var statusCode = await AnswerAsync(stream, method, target, ifModifiedSince, keepAlive);

            var record = new ContentServerRequest(DateTime.UtcNow, method, target, ifModifiedSince, statusCode.Status, statusCode.File);
            _requests.Enqueue(record);
            try { RequestServed?.Invoke(record); } catch { /* a listener's failure is not the server's */ }

            if (!keepAlive)
                return;
        }
    }

    private async Task<(int Status, string? File)> AnswerAsync(Stream stream, string method, string target, string? ifModifiedSince, bool keepAlive)
    {
        if (method != "GET" && method != "HEAD")
        {
            await WriteResponseAsync(stream, method, 405, "Method Not Allowed", TextBody("Only GET and HEAD are served"), "text/plain; charset=utf-8", null, keepAlive,
                extraHeaders: "Allow: GET, HEAD\r\n");
            return (405, null);
        }

        var file = MapToFile(target);
        if (file == null)
        {
            await WriteResponseAsync(stream, method, 404, "Not Found", TextBody($"Not found: {target}"), "text/plain; charset=utf-8", null, keepAlive);
            return (404, null);
        }

        // HTTP dates have whole seconds, so the file time is compared at that precision.
        var lastModified = TruncateToSeconds(File.GetLastWriteTimeUtc(file));
        if (TryParseHttpDate(ifModifiedSince, out var since) && lastModified <= since)
        {
            await WriteResponseAsync(stream, method, 304, "Not Modified", null, null, lastModified, keepAlive);
            return (304, file);
        }

        byte[] body;
        try
        {
            body = await File.ReadAllBytesAsync(file);
        }
        catch (IOException)
        {
            await WriteResponseAsync(stream, method, 404, "Not Found", TextBody($"Not found: {target}"), "text/plain; charset=utf-8", null, keepAlive);
            return (404, null);
        }

        var contentType = ContentTypes.TryGetValue(Path.GetExtension(file), out var type) ? type : "application/octet-stream";
        await WriteResponseAsync(stream, method, 200, "OK", body, contentType, lastModified, keepAlive);
        return (200, file);
    }

    private static async Task WriteResponseAsync(Stream stream, string method, int status, string reason, byte[]? body, string? contentType,
        DateTime? lastModified, bool keepAlive, string? extraHeaders = null)
    {
        var head = new StringBuilder();
        head.Append("HTTP/1.1 ").Append(status.ToString(CultureInfo.InvariantCulture)).Append(' ').Append(reason).Append("\r\n");
        head.Append("Date: ").Append(DateTime.UtcNow.ToString("R", CultureInfo.InvariantCulture)).Append("\r\n");
        head.Append("Server: FENVOVEL-ContentServer-stand-in\r\n");
        if (lastModified.HasValue)
            head.Append("Last-Modified: ").Append(lastModified.Value.ToString("R", CultureInfo.InvariantCulture)).Append("\r\n");
        if (status != 304)
        {
            if (contentType != null)
                head.Append("Content-Type: ").Append(contentType).Append("\r\n");
            head.Append("Content-Length: ").Append((body?.Length ?? 0).ToString(CultureInfo.InvariantCulture)).Append("\r\n");
        }
        if (extraHeaders != null)
            head.Append(extraHeaders);
        head.Append("Connection: ").Append(keepAlive ? "keep-alive" : "close").Append("\r\n\r\n");

        var headBytes = Encoding.ASCII.GetBytes(head.ToString());
        await stream.WriteAsync(headBytes);
        if (body != null && status != 304 && method != "HEAD")
            await stream.WriteAsync(body);
        await stream.FlushAsync();
    }

    private static byte[] TextBody(string text) => Encoding.UTF8.GetBytes(text + "\n");

    private static bool HeaderHas(Dictionary<string, string> headers, string name, string token) =>
        headers.TryGetValue(name, out var value) &&
        value.Split(',').Any(v => v.Trim().Equals(token, StringComparison.OrdinalIgnoreCase));

    private static DateTime TruncateToSeconds(DateTime utc) =>
        new(utc.Ticks - utc.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);

    /// <summary>Reads an HTTP date (RFC 1123, as DataService sends it with ToString("R"); also RFC 850
    /// and asctime forms) as UTC.</summary>
    private static bool TryParseHttpDate(string? value, out DateTime utc)
    {
        utc = default;
        if (string.IsNullOrWhiteSpace(value))
            return false;

        string[] formats = ["r", "dddd, dd-MMM-yy HH:mm:ss 'GMT'", "ddd MMM d HH:mm:ss yyyy"];
        if (DateTime.TryParseExact(value.Trim(), formats, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal | DateTimeStyles.AllowInnerWhite, out utc))
            return true;
        if (DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var offset))
        {
            utc = offset.UtcDateTime;
            return true;
        }
        return false;
    }
}
