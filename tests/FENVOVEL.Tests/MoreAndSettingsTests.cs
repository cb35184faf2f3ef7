/*
 * Covers the emergency Help tab, the More menu's items, settings switches that persist across a
 * restart, theme and language choice, and the About page with its logo taps and open-source list.
 * It also covers an offline favourites switch and the fallback More content. Culture and messenger
 * registrations live per process, so Dispose resets them after each test. Restart disposes the
 * first app and resets the messenger before a new TestApp is built on the same data folder.
 * Helpers open the More tab, run a bound command on the current view model, and read the
 * BackgroundColor resource to compare themes.
 */
using System.Globalization;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using FENVOVEL.Host;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using FENVOVEL.Pages;
using FENVOVEL.Pages.Settings;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels;
using FENVOVEL.ViewModels.Settings;
using Microsoft.Maui.Networking;

namespace FENVOVEL.Tests;

/// <summary>Emergency information, the More menu, settings, theme and language, about and open source.</summary>
public class MoreAndSettingsTests : IDisposable
{
    // What the app sets process-wide goes with the process: a language choice sets the culture of
    // every thread, and settings pages stay registered with the messenger.
    public void Dispose()
    {
        CultureInfo.DefaultThreadCurrentCulture = null;
        WeakReferenceMessenger.Default.Reset();
    }

    /// <summary>The app started again on the same device, as a new process.</summary>
    private static TestApp Restart(TestApp app, string dataFolder, Action<AppHost> configureDevice)
    {
        // The first app is disposed and the messenger cleared first, so pages from the old app no
        // longer receive messages meant for the new one.
        app.Dispose();
        WeakReferenceMessenger.Default.Reset();
        return new TestApp(dataFolder: dataFolder, configureDevice: configureDevice);
    }

    /// <summary>
    /// A fresh Guid in "N" form gives every call its own folder. A restarted app shares data only
    /// with the app it replaces.
    /// </summary>
    private static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "fenvovel-" + Guid.NewGuid().ToString("N"));

    private static void OpenMore(TestApp app, string item = null)
    {
        app.OpenMainTabs(returningUser: true);
        app.Host.SelectTab("More");
        // With no item, the test stays on the More tab itself.
        if (item != null)
        {
            app.Host.Tap(item);
        }
    }

    /// <summary>Runs a command that the current page's view model binds, as its control would.</summary>
    private static void Run(TestApp app, Func<BaseViewModel, ICommand> command) =>
        app.Do(() => { command((BaseViewModel)app.Host.CurrentPage.BindingContext).Execute(null); return Task.CompletedTask; });

    /// <summary>
    /// Reads BackgroundColor from a dictionary on the main loop. Comparing the app's resources with
    /// a theme dictionary shows which theme is in effect.
    /// </summary>
    private static Color Resource(TestApp app, Func<ResourceDictionary> dictionary) =>
        app.Host.MainLoop.Invoke(() => (Color)dictionary()["BackgroundColor"]);

    [Fact]
    public void EmergencyTabOpensItsBlocksAndTheMinistrysContact()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);
        app.Host.SelectTab("Help");
        Assert.Contains("Arrested abroad", app.Screen());

        app.Host.Tap("Robbed abroad");
        // Emergency blocks open in the carousel detail page, not the plain content page.
        Assert.IsType<CarouselContentBlockDetailPage>(app.Host.CurrentPage);
        Assert.Contains("Report it to the local police.", app.Screen());

        app.Host.Back();
        app.Host.Tap("Contact the Ministry of Foreign Affairs");
        Assert.Equal("Contact Foreign Affairs", app.Host.CurrentPage.Title);
        app.Host.Tap("nederlandwereldwijd.nl");
        Assert.Contains("Browser: https://travel-advice.example/en", app.Host.Requests);
    }

    [Fact]
    public void MoreItemsOpenTheirContentSettingsAboutAndTheStoreReview()
    {
        using var app = new TestApp();
        OpenMore(app, "About Foreign Affairs");
        Assert.IsType<ContentBlockDetailPage>(app.Host.CurrentPage);
        Assert.Contains("Who are we?", app.Screen());

        app.Host.Back();
        app.Host.Tap("Customs control");
        Assert.Contains("Nothing to declare? Take the green exit.", app.Screen());
        app.Host.Back();
        app.Host.Tap("Contact Customs");
        Assert.Contains("0800 - 1234", app.Screen());

        app.Host.Back();
        app.Host.Tap("Settings");
        Assert.IsType<SettingsPage>(app.Host.CurrentPage);
        app.Host.Back();
        app.Host.Tap("About the app");
        Assert.IsType<AboutAppPage>(app.Host.CurrentPage);
        app.Host.Back();
        app.Host.Tap("Give feedback");
        // Give feedback opens the store listing through the launcher.
        Assert.Contains(app.Host.Requests, x => x.StartsWith("Launcher: market://details"));
    }

    [Fact]
    public void SettingsSwitchesAreStoredAndSurviveARestart()
    {
        var folder = NewDataFolder();
        void AllowNotifications(AppHost device) => device.NativeService.NotificationPermission = true;
        var app = new TestApp(dataFolder: folder, configureDevice: AllowNotifications);
        OpenMore(app, "Settings");
        app.Host.Toggle(0); // travel advice alerts: stored, then registration fails here
        app.Host.Toggle(1); // statistics off
        app.Host.Toggle(2); // alerts for all favourites (last: the failed registration leaves its loading popup)

        var settings = app.Get<ISettingsService>();
        Assert.True(settings.IsNotificationCountriesEnabled);
        Assert.False(settings.IsAnalyticsEnabled);
        // Switching statistics off also changes the analytics library's process-wide
        // configuration, not only the stored setting.
        Assert.False(BraroNix.Analytics.Analytics.GetCurrentConfiguration().EnablePiwikAnalyticLogging);
        Assert.True(settings.AllFavoriteCountriesEnabled);
        var countries = app.Host.MainLoop.InvokeAsync(() => app.Get<IDataService>().GetCountriesAsync(RetrievalMode.CacheOnly)).Result;
        var rows = app.Host.MainLoop.InvokeAsync(() => app.Get<IDatabaseService>().GetItemsAsync<NotificationEnabledCountry>());
        // Every cached country gets a row. Both sides are sorted because the database order is not
        // part of the rule.
        Assert.Equal(countries.Select(x => x.Id).Order(), rows.Select(x => x.CountryId).Order());

        // The same folder and permission stand in for the same device, so only stored state
        // carries over.
        using var again = Restart(app, folder, AllowNotifications);
        OpenMore(again, "Settings");
        // The three switches must appear in this order with the states set before the restart.
        Assert.Matches(@"alerts\s+.*\s+\(on\)\s+Usage statistics\s+.*\s+\(off\)\s+Alerts for all favourites\s+.*\s+\(on\)", again.Screen());
        again.Host.Toggle(1); // statistics back on: the analytics configuration is process-wide
    }

    [Fact]
    public void ThemeFollowsTheSystemOrStaysAsChosenAndLanguageSetsTheContentPath()
    {
        var folder = NewDataFolder();
        void DarkSystem(AppHost device) => device.RequestedTheme = AppTheme.Dark;
        var app = new TestApp(dataFolder: folder, configureDevice: DarkSystem);
        OpenMore(app, "Settings");
        app.Host.Tap("Appearance");
        app.Host.Tap("System default");
        // With "System default", the app uses the dark theme because the device asks for dark.
        // Choosing Light overrides it.
        Assert.Equal(Resource(app, () => App.DarkTheme), Resource(app, () => Application.Current.Resources));
        app.Host.Tap("Light");
        Assert.Equal(Resource(app, () => App.LightTheme), Resource(app, () => Application.Current.Resources));

        using var again = Restart(app, folder, DarkSystem);
        OpenMore(again, "Settings");
        // After the restart the stored Light choice wins over the dark system theme.
        Assert.Equal(Resource(again, () => App.LightTheme), Resource(again, () => Application.Current.Resources));
        Assert.Contains("Light", again.Screen());
        // The page's other resources (Colors.xaml) stay with the theme.
        Assert.Equal(16d, again.Host.MainLoop.Invoke(() => Application.Current.Resources["FontSizeBody"]));

        // The settings page binds no control to the language choice; its command opens the page.
        Run(again, vm => ((SettingsViewModel)vm).ChoosePreferredLanguagePressedCommand);
        again.Host.Tap("Dutch");
        // The popup's left button is the confirm action for the language change.
        Run(again, vm => vm.Popup.LeftButtonCommand); // confirm
        Assert.Equal("nl", again.Get<IPreferredLanguageService>().CurrentCulture.Name);
        var before = again.Server.Requests.Count;
        again.Host.SelectTab("Help");
        // With Dutch chosen, the emergency info path has no language segment, unlike the English
        // /api/en/v2/more below.
        Assert.Contains(again.Server.Requests.Skip(before), x => x.Path == "/api/v2/emergencyinfo");
    }

    [Fact]
    public void AboutShowsTheVersionTheMoreTextsAndTheOpenSourceList()
    {
        using var app = new TestApp();
        OpenMore(app, "About the app");
        // Shows the version and build number the test host reports.
        Assert.Contains("Version 1.0.0 (1)", app.Screen());
        app.Host.Tap("Disclaimer");
        Assert.Contains("No rights can be derived from the information in this app.", app.Screen());
        app.Host.Back();

        // Five taps on the logo sign up for the test topic.
        for (var i = 0; i < 5; i++)
        {
            Run(app, vm => ((AboutAppViewModel)vm).LogoCommand);
        }
        Assert.True(app.Get<ISettingsService>().TestNotificationEnabled);
        // Signing up is confirmed in a popup naming the test topic, which must be dismissed with
        // OK.
        Assert.Contains("Aangemeld voor generic_notifications_mcc", app.Screen());
        app.Host.Tap("OK");

        app.Host.Tap("Open source");
        Assert.Contains("CommunityToolkit.Mvvm", app.Screen());
        app.Host.Tap("Newtonsoft.Json");
        // Each package in the open-source list opens its licence address in the browser.
        Assert.Contains("Browser: https://licenses.nuget.org/MIT", app.Host.Requests);
    }

    [Fact]
    public void AlertsForAllFavouritesSwitchedOfflineStayOff()
    {
        using var app = new TestApp();
        OpenMore(app, "Settings");
        // Offline, the all-favourites switch cannot register, so its change is refused.
        app.Host.NetworkAccess = NetworkAccess.None;

        app.Host.Toggle(2);

        Assert.Equal("Favourites not updated", ((BaseViewModel)app.Host.CurrentPage.BindingContext).Popup?.Title);
        Assert.False(app.Get<ISettingsService>().AllFavoriteCountriesEnabled);
        Assert.Empty(app.Host.MainLoop.InvokeAsync(() => app.Get<IDatabaseService>().GetItemsAsync<NotificationEnabledCountry>()));
        // Only the text before the popup section is checked, so the switch line read is the page's
        // own, and it must show off.
        Assert.Matches(@"Alerts for all favourites\s+.*\s+\(off\)\s*$", app.Screen().Split("== popup")[0]);
    }

    [Fact]
    public void MoreMissingOnTheServerShowsTheFallbackCopy()
    {
        using var app = new TestApp();
        // Without the file the server answers 404, and the More tab falls back to its built-in
        // copy, which is in Dutch even for English.
        File.Delete(Path.Combine(app.ContentFolder, "api/en/v2/more.json"));

        OpenMore(app);

        Assert.Contains("Over Buitenlandse Zaken", app.Screen());
        Assert.Contains(app.Server.Requests, x => x.Path == "/api/en/v2/more" && x.StatusCode == 404);
    }
}
