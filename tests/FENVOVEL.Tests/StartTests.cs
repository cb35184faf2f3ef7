/*
 * Three xUnit tests start the app through TestApp and read its rendered screen text. Start-up
 * alone stays on the startup page without tabs. Opening the main tabs shows the server's news when
 * online and the offline fallback when not.
 */
using FENVOVEL.Host;
using FENVOVEL.Pages;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Tests;

public class StartTests
{
    [Fact]
    public void StartRunsTheChecksAndStopsAtTheLifecycleGate()
    {
        using var app = new TestApp();

        Assert.IsType<StartupPage>(AppHost.Visible(app.Host.Window.Page));
        // No "Tabs:" text means start-up stopped before the main tabs.
        Assert.DoesNotContain("Tabs:", app.Screen());
        Assert.True(app.Get<ICertificatePinningCheckService>().CheckPinningIsActiveAsync().IsCompletedSuccessfully);
        Assert.True(BraroNix.Analytics.Analytics.IsInitialized);
    }

    [Fact]
    public void BehindTheGateHomeShowsTheServersNews()
    {
        using var app = new TestApp();
        app.OpenMainTabs();

        var screen = app.Screen();
        Assert.Contains("Tabs: [Countries] | Help | Receipts | Convert | More", screen);
        Assert.Contains("Travelling this summer? Check the travel advice", screen);
        Assert.DoesNotContain("No internet connection", screen);
    }

    [Fact]
    public void OfflineWithNothingCachedHomeShowsTheFallbackAndTheOfflineBar()
    {
        using var app = new TestApp(online: false);
        app.OpenMainTabs();

        var screen = app.Screen();
        Assert.Contains("No internet connection", screen);
        Assert.Contains("World map", screen);
        Assert.DoesNotContain("Travelling this summer?", screen);
        // Offline, the content server received no requests, so the fallback was not built from
        // fetched data.
        Assert.Empty(app.Server.Requests);
    }
}
