/*
 * Drives the app through TestApp and its simulated device host to check several things: the
 * lifecycle screen for each status, first-run onboarding and the new-notifications popup,
 * per-country alert switches, opening from a push message, and sleep, resume and connectivity
 * changes. Tests read the rendered screen as text from app.Screen() and the host's log of outside
 * requests, such as launcher calls, permission asks and settings. The helpers at the top open the
 * lifecycle page as a modal and cut its lines out of the screen text. Another helper reads the
 * stored alert countries from the database on the host's main loop.
 */
using System.Reflection;
using BraroNix.Lifecycle;
using FENVOVEL.Models.Database;
using FENVOVEL.Services;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels;
using Microsoft.Maui.Networking;
using NavigationType = FENVOVEL.Models.Enums.NavigationType;

namespace FENVOVEL.Tests;

public class LifecycleAndAlertsTests
{
    /// <summary>What LifecycleService does with a response it cannot pass: the lifecycle screen as a modal page.</summary>
    private static void ShowLifecycle(TestApp app, Mns2LifecycleResponse response, Func<Task> onContinue = null) =>
        app.Navigate(nav => nav.NavigateAsync<LifecycleViewModel, LifecycleViewModelParameters>(
            new LifecycleViewModelParameters { LifecycleResponse = response, OnContinue = onContinue }, NavigationType.PushModal));

    /// <summary>The lines of the (top) lifecycle screen under its page title.</summary>
    private static string[] LifecycleScreen(TestApp app) =>
        app.Screen().Split("== LifecyclePage")[^1].Split("== ")[0].Split('\n', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)[1..];

    [Fact]
    public void LifecycleScreenShowsEachStatusWithItsButtons()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);
        var continued = 0;

        ShowLifecycle(app, new Mns2LifecycleResponse { Status = Mns2Status.Info, Message = "Planned maintenance" }, async () => continued++);
        Assert.Equal(["Information", "Planned maintenance", "[Close]"], LifecycleScreen(app));
        app.Host.Tap("[Close]");
        Assert.Equal(1, continued);
        // Close dismisses the modal as well as continuing.
        Assert.DoesNotContain("LifecyclePage", app.Screen());

        ShowLifecycle(app, new Mns2LifecycleResponse { Status = Mns2Status.Update, LatestVersion = "2.0.0" }, async () => continued++);
        Assert.Equal(["Update available", "New version", "Version 2.0.0", "A new version of the app is available.", "[Not now]", "[Update]"], LifecycleScreen(app));
        app.Host.Tap("[Update]");
        // The store id is a hidden placeholder, so the listing address carries no id.
        Assert.Equal("Launcher: market://details/?id=", app.Host.Requests.Last());
        // The page is still shown after Update, so Not now can still be tapped.
        app.Host.Tap("[Not now]");
        Assert.Equal(2, continued);

        ShowLifecycle(app, new Mns2LifecycleResponse { Status = Mns2Status.Force, LatestVersion = "2.0.0" });
        Assert.Equal(["Update required", "New version", "Version 2.0.0", "Update the app to keep using it.", "[Update]"], LifecycleScreen(app));
        app.Host.Tap("[Update]");
        Assert.Equal(2, app.Host.Requests.Count(x => x.StartsWith("Launcher: market://")));

        // Kill and Erase show no buttons. Each call pushes another modal on top of the Force page,
        // and LifecycleScreen reads the newest one. "1.0.0" is the version the test host reports.
        ShowLifecycle(app, new Mns2LifecycleResponse { Status = Mns2Status.Kill });
        Assert.Equal(["App not available", "This app is no longer available.", "Your version", "Version 1.0.0"], LifecycleScreen(app));
        ShowLifecycle(app, new Mns2LifecycleResponse { Status = Mns2Status.Erase });
        Assert.Equal(["App removed", "This app is no longer available. Your data has been removed.", "Your version", "Version 1.0.0"], LifecycleScreen(app));
    }

    [Fact]
    public void LifecycleScreenWithoutResponseOffersRetryAndStays()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);
        // A null response is what the screen gets when the check itself failed, so it shows the
        // error text instead of a status.
        ShowLifecycle(app, null, () => Task.CompletedTask);
        var shown = LifecycleScreen(app);
        Assert.Equal(["Something went wrong", "The app could not check for updates. Please try again.", "[Try again]"], shown);

        // The lifecycle service cannot answer here (its app id is a hidden placeholder).
        app.Host.Tap("[Try again]");

        // The retry fails, and the page keeps exactly the same lines rather than closing.
        Assert.Equal(shown, LifecycleScreen(app));
    }

    [Fact]
    public void FirstRunWelcomeAsksForNotificationsAndTheNewNotificationsPopupShowsOnce()
    {
        using var app = new TestApp();
        var settings = app.Get<ISettingsService>();
        // With permission granted, the permission ask at the end of onboarding is answered
        // "allowed".
        app.Host.NativeService.NotificationPermission = true;
        // returningUser false starts the welcome flow instead of the main tabs.
        app.OpenMainTabs(returningUser: false);

        Assert.Contains("Welcome", app.Screen());
        app.Host.Tap("[Next]");
        Assert.Contains("Stay informed", app.Screen());
        Assert.Contains("(on)", app.Screen());
        app.Host.Tap("[Get started]");

        Assert.Contains("Notification permission asked: allowed", app.Host.Requests);
        Assert.DoesNotContain("== popup", app.Screen());
        Assert.True(settings.IsNotificationCountriesEnabled);
        Assert.True(settings.IsFirstTimeSetupCompleted);
        Assert.True(settings.HasNotificationPopupBeenShown);

        // A user whose setup was completed before the new notifications came.
        settings.HasNotificationPopupBeenShown = false;
        // Each OpenMainTabs call checks the flag again. With it reset, the popup appears once;
        // closing it sets the flag, and the third open shows none.
        app.OpenMainTabs();
        Assert.Contains("[Close]", app.Screen());
        app.Host.Tap("[Close]");
        Assert.True(settings.HasNotificationPopupBeenShown);
        app.OpenMainTabs();
        Assert.DoesNotContain("== popup", app.Screen());
    }

    /// <summary>
    /// Queries every NotificationEnabledCountry row on the host's main loop and returns their
    /// country ids in the order the database gives them.
    /// </summary>
    private static List<int> AlertCountries(TestApp app) =>
        app.Host.MainLoop.InvokeAsync(() => app.Get<IDatabaseService>().GetItemsAsync<NotificationEnabledCountry>()).Select(x => x.CountryId).ToList();

    private static void OpenFrance(TestApp app)
    {
        app.Host.Tap("Search for a country");
        app.Host.Tap("France");
    }

    [Fact]
    public void CountryAlertsSwitchStoresTheCountryAndItsTopic()
    {
        using var app = new TestApp();
        app.Host.NativeService.NotificationPermission = true;
        app.OpenMainTabs(returningUser: true);
        // The global country-alerts setting is set directly, before the country page opens.
        app.Get<ISettingsService>().IsNotificationCountriesEnabled = true;
        OpenFrance(app);
        Assert.Contains("(off)", app.Screen());

        // Registration with the notification service fails here (no token, hidden app id); the row stays.
        app.Host.Toggle();
        Assert.Contains("(on)", app.Screen());
        Assert.DoesNotContain("== popup", app.Screen());
        // France is country 1 in the test content, so one row with id 1 is stored.
        Assert.Equal([1], AlertCountries(app));
        // Reflection reaches the private topic builder. The expected list is a generic topic plus
        // "favorite_country_" followed by each stored id. The `!` makes the test fail outright if
        // the method is renamed or its binding flags change.
        var topics = typeof(NotificationService).GetMethod("GetNotificationEnabledCountryTopics", BindingFlags.Instance | BindingFlags.NonPublic)!;
        Assert.Equal(["generic_notifications", "favorite_country_1"],
            app.Host.MainLoop.InvokeAsync(() => (Task<List<string>>)topics.Invoke(app.Get<INotificationService>(), null)));

        app.Host.Toggle();
        Assert.Contains("(off)", app.Screen());
        Assert.Empty(AlertCountries(app));

        // Offline the change is refused with an alert and the switch returns.
        app.Host.NetworkAccess = NetworkAccess.None;
        app.Host.Toggle();
        Assert.Contains("Favourites not updated", app.Screen());
        // The alert must be dismissed before the switch shows its reverted state.
        app.Host.Tap("OK");
        Assert.Contains("(off)", app.Screen());
        Assert.Empty(AlertCountries(app));
    }

    [Fact]
    public void CountryAlertsWithoutPermissionOfferTheSettings()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);
        OpenFrance(app);

        // No permission is set on this device, so the ask is denied and the switch falls back to
        // off with no row stored.
        app.Host.Toggle();

        Assert.Contains("Notification permission asked: denied", app.Host.Requests);
        Assert.Contains("Notifications are off", app.Screen());
        app.Host.Tap("[Open settings]");
        // "Open settings" asks the device to show the system settings screen.
        Assert.Equal("ShowSettingsUI", app.Host.Requests.Last());
        Assert.Contains("(off)", app.Screen());
        Assert.Empty(AlertCountries(app));
    }

    [Fact]
    public void PushMessageOpensTheCountrysTravelAdvice()
    {
        // The device is set up as if launched from a push message for country id 1, so the
        // navigation happens as the app opens.
        using var app = new TestApp(configureDevice: device => device.OpenFromPushMessage("Travel advice changed", "New advice for France", countryId: "1"));

        app.OpenMainTabs(returningUser: true);

        // The country page opens first, the travel advice after a short pause.
        Assert.True(app.Host.WaitUntil(() => app.Host.CurrentPage is Pages.TravelAdvicePage));
        // WaitUntil only sees the page type. Settle lets its content finish loading before the
        // text is read.
        app.Host.Settle();
        Assert.Contains("== TravelAdvicePage: Travel advice", app.Screen());
        Assert.Contains("Travel advice France", app.Screen());
        // Going back lands on the country page, which shows that the push pushed both pages in
        // order.
        app.Host.Back();
        Assert.Contains("== CountryDetailPage: France", app.Screen());
    }

    [Fact]
    public void SleepAndResumeAndConnectivityReachTheScreens()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);

        // Asleep, the screen does not follow connectivity; on resume it catches up.
        app.Host.Sleep();
        app.Host.NetworkAccess = NetworkAccess.None;
        app.Host.Settle();
        Assert.DoesNotContain("No internet connection", app.Screen());
        app.Host.Resume();
        app.Host.Settle();
        Assert.Contains("No internet connection", app.Screen());
        app.Host.NetworkAccess = NetworkAccess.Internet;
        app.Host.Settle();
        Assert.DoesNotContain("No internet connection", app.Screen());

        // CountryDetail reloads from the network when the connection returns.
        OpenFrance(app);
        app.Host.NetworkAccess = NetworkAccess.None;
        app.Host.Settle();
        // The request count is taken while offline so that only requests made after reconnecting
        // are searched for the country/1 reload.
        var before = app.Server.Requests.Count;
        app.Host.NetworkAccess = NetworkAccess.Internet;
        Assert.True(app.Host.WaitUntil(() => app.Server.Requests.Skip(before).Any(x => x.Path.EndsWith("country/1"))));
    }
}
