// Stand-in for the app's content server and files host (see ContentServer.cs): the command-line start.
//   dotnet run --project stubs/ContentServer -- [dataFolder] [port]
// dataFolder defaults to the sample data (stubs/ContentServer/data), port to 0 (a free port).
// The first line printed is the base URL, the value for AppSettingsConstants.BackendBaseUrl and
// FilesBaseUrl; then one line per request. Stops on Ctrl+C or SIGTERM.

using System.Globalization;
using Stubs;

string? dataFolder = args.Length > 0 && args[0] != "-" ? args[0] : null;
var port = 0;
if (args.Length > 1 && !int.TryParse(args[1], NumberStyles.None, CultureInfo.InvariantCulture, out port))
{
    Console.Error.WriteLine("usage: ContentServer [dataFolder] [port]");
    return 2;
}

ContentServer server;
try
{
    server = ContentServer.Start(dataFolder, port);
}
catch (Exception e) when (e is DirectoryNotFoundException or System.Net.Sockets.SocketException)
{
    Console.Error.WriteLine($"ContentServer: {e.Message}");
    return 1;
}

using (server)
{
    using var stop = new ManualResetEventSlim();
    Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
    AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
    server.RequestServed += r => Console.WriteLine($"{r.Method} /{r.Path.TrimStart('/')} -> {r.StatusCode}");

    Console.WriteLine(server.BaseUrl);
    Console.WriteLine($"ContentServer: serving {server.DataFolder} on {server.BaseUrl} (Ctrl+C stops)");
    Console.Out.Flush();
    stop.Wait();
}
return 0;
