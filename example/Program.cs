// The host's part, no more: the content server (the sample data, unless FENVOVEL_CONTENT_URL names
// one), the app started through MauiProgram.CreateMauiApp on the host stand-in, and the screen it
// settles on.
using FENVOVEL.Host;
using Stubs;

var url = Environment.GetEnvironmentVariable(AppHost.ContentUrlVariable);
using var server = string.IsNullOrEmpty(url) ? ContentServer.Start(null, 0) : null;
using var host = AppHost.Start(contentUrl: url ?? server.BaseUrl);
host.Settle();
Console.WriteLine(host.Screen());
