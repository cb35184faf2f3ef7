/*
 * Checks several screens and links: the country map and its legend, embassy pins and detail pages,
 * and contact links that call, mail, copy, route or open apps. It also covers the hyperlink
 * handler, the world map unpacked from a zip and the help pages. Helpers find the first element of
 * a type in the current page's visual tree, read the page's binding context, and run a bound
 * command through app.Do. All three touch UI objects only on the host's main loop. Many assertions
 * compare the host's request log, in order, with what each tap should have asked the device to do.
 */
using BraroNix.Extensions;
using FENVOVEL.Elements;
using FENVOVEL.Models.Enums;
using FENVOVEL.Pages;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Tests;

public class MapsAndContactsTests
{
    /// <summary>
    /// First throws if the current page holds no element of type T, so a missing control fails the
    /// test here.
    /// </summary>
    private static T Shown<T>(TestApp app) where T : Element =>
        app.Host.MainLoop.Invoke(() => app.Host.CurrentPage.GetVisualTreeDescendants().OfType<T>().First());

    /// <summary>
    /// The cast throws if the current page binds a different view model type.
    /// </summary>
    private static T ViewModel<T>(TestApp app) => (T)app.Host.MainLoop.Invoke(() => app.Host.CurrentPage.BindingContext);

    /// <summary>
    /// ICommand.Execute returns nothing, so the delegate hands app.Do an already completed task.
    /// </summary>
    private static void Run(TestApp app, System.Windows.Input.ICommand command, object parameter = null) =>
        app.Do(() => { command.Execute(parameter); return Task.CompletedTask; });

    private static void OpenCountry(TestApp app, string name)
    {
        app.OpenMainTabs(returningUser: true);
        app.Host.Tap("Search for a country");
        app.Host.Tap(name);
    }

    [Fact]
    public void CountryMapShowsTheServersImageAndTogglesTheLegend()
    {
        using var app = new TestApp();
        OpenCountry(app, "France");
        app.Host.Tap("Open map");

        var editor = Shown<SfImageEditor>(app);
        // The editor's source is set asynchronously after the page opens, so the test waits for it
        // before reading.
        Assert.True(app.Host.WaitUntil(() => editor.Source != null));
        using var image = new MemoryStream();
        // The image stream is opened and copied on the main loop, then compared byte for byte with
        // the file in the content folder. The map must show the server's image unchanged.
        app.Host.MainLoop.InvokeAsync(async () => await (await ((StreamImageSource)editor.Source).Stream(CancellationToken.None)).CopyToAsync(image));
        Assert.Equal(File.ReadAllBytes(Path.Combine(app.ContentFolder, "files/images/countries/frankrijk.png")), image.ToArray());

        // The legend's header cell (its command; the toolbar's help item shows the same text "Legend").
        var map = ViewModel<TravelAdviceMapViewModel>(app);
        // The same command toggles the legend: the first run shows the colour rows, the second
        // hides them.
        Run(app, map.LegendPressedCommand);
        Assert.Contains("No special safety risks", app.Screen());
        Assert.Contains("Do not travel", app.Screen());
        Run(app, map.LegendPressedCommand);
        Assert.DoesNotContain("Do not travel", app.Screen());

        // The legend's help: the English content has no "Legenda" topic, so the page stays empty.
        app.Host.Tap("Legend");
        Assert.IsType<GenericInformationPage>(app.Host.CurrentPage);
        Assert.EndsWith("== GenericInformationPage: Help [Close]", app.Screen().TrimEnd());
    }

    [Fact]
    public void EmbassyDetailsFromTheCarouselMapShowTheMappedSectionsThePinAndShare()
    {
        using var app = new TestApp();
        OpenCountry(app, "United States of America");
        app.Host.Tap("All topics");
        app.Host.Tap("Embassies and consulates");
        // The carousel map shows one pin per embassy or consulate, in the content's order.
        Assert.Equal(["Embassy of the Netherlands in Washington D.C.", "Consulate General of the Netherlands in New York"], app.Host.Pins.Select(x => x.Label));
        app.Host.TapPin("Embassy of the Netherlands in Washington D.C.");

        var screen = app.Screen();
        Assert.Contains("== EmbassyDetailPage: Embassy of the Netherlands in Washington D.C. [delen]", screen);
        Assert.Contains("Ambassador J. Voorbeeld Address 100 Example Street NW Washington, DC 20001 United States Opening hours Monday to Friday: 09.00 - 17.00", screen);
        Assert.Contains("Consul Opening hours Passport and ID card By appointment only", screen);
        // Takes the screen text from "Route" onward, trims each line, and drops empty lines and
        // the consular section's heading (asserted just above). What remains are the link texts in
        // screen order.
        var links = screen[screen.IndexOf("Route")..].Split('\n').Select(x => x.Trim()).Where(x => x != "" && !x.StartsWith("Consul Opening hours")).ToList();
        Assert.Equal(["Route", "Embassy of the Netherlands in Washington D.C.", "+12025550100", "Available 24 hours a day, 7 days a week",
            "washington@ambassade.example", "+12025550130", "+12025550110", "Consular section", "consulair.washington@ambassade.example", "+12025550131"], links);
        var pin = app.Host.Pins.Single();
        // Once a detail page is open, only that embassy's pin remains, at the coordinates from the
        // content.
        Assert.Equal(("Embassy of the Netherlands in Washington D.C.", 38.9, -77.03), (pin.Label, pin.Location.Latitude, pin.Location.Longitude));

        app.Host.Tap("delen");
        // The share request joins title, an empty field and the web address with " | ".
        Assert.Equal("Share: Embassy of the Netherlands in Washington D.C. |  | https://travel-advice.example/en/landen/verenigde-staten-van-amerika/over-ons/ambassade-washington",
            app.Host.Requests.Last());
    }

    [Fact]
    public void ContactLinksCallMailCopyRouteAndOpenAppsOrTheirWebAddresses()
    {
        using var app = new TestApp();
        OpenCountry(app, "United States of America");
        app.Host.Tap("All topics");
        app.Host.Tap("Embassies and consulates");
        app.Host.Tap("Consulate General of the Netherlands in New York");
        app.Host.Tap("Route");
        // Phone numbers open an action sheet. Calling normalises the number, so "0031 70 555 0100"
        // becomes +31705550100. Copying "06-5550 1234" puts +31655501234 on the clipboard.
        app.Host.Tap("0031 70 555 0100");
        app.Host.AnswerDialog("Call");
        app.Host.Tap("06-5550 1234");
        app.Host.AnswerDialog("Copy");
        app.Host.Tap("newyork@consulaat.example");
        app.Host.AnswerDialog("Send email");
        // A fax number skips the sheet and is copied straight away, followed by a toast.
        app.Host.Tap("+12125550110"); // fax: copied

        // Installed schemes decide how an app link opens. Before "whatsapp" is added, WhatsApp
        // goes to its web address in the browser. Afterwards it goes through the launcher with its
        // own scheme. With "twitter" installed, the handle goes to the launcher.
        app.Host.InstalledSchemes.Add("twitter");
        app.Host.SelectTab("More");
        app.Host.Tap("Contact Foreign Affairs");
        app.Host.Tap("WhatsApp");
        app.Host.Tap("@NLwereldwijd");
        app.Host.Tap("nederlandwereldwijd.nl");
        app.Host.InstalledSchemes.Add("whatsapp");
        app.Host.Tap("WhatsApp");

        // The whole log is compared, so any extra or reordered request fails the test.
        Assert.Equal([
            "Map: 40.75,-73.98 Consulate General of the Netherlands in New York",
            "ActionSheet: Choose an option [Call|Copy|Cancel]", "Call: +31705550100",
            "ActionSheet: Choose an option [Call|Copy|Cancel]", "Clipboard: +31655501234", "Toast: Copied",
            "ActionSheet: Choose an option [Send email|Copy|Cancel]", "Email: newyork@consulaat.example | ",
            "Clipboard: +12125550110", "Toast: Copied",
            "Browser: https://wa.me/31612345678",
            "Launcher: https://twitter.com/NLwereldwijd",
            "Browser: https://travel-advice.example/en",
            "Launcher: whatsapp://send/?phone=31612345678"], app.Host.Requests);
    }

    [Fact]
    public void UnknownLinkSchemeOpensInTheBrowserAndAMalformedLinkDoesNothing()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);

        // What a content web view does with a tapped link (ExtendedWebViewClient.ShouldOverrideUrlLoading).
        void TapLink(string url) => app.Do(() => { app.Get<IHyperlinkService>().HandleHyperlinkAsync(url).RunInBackground(); return Task.CompletedTask; });
        TapLink("skype:echo555?call");
        TapLink("no link");

        // A well-formed link with an unknown scheme is handed to the browser as it is. "no link"
        // causes no request and no navigation.
        Assert.Equal(["Browser: skype:echo555?call"], app.Host.Requests);
        Assert.IsType<HomePage>(app.Host.CurrentPage);
    }

    [Fact]
    public void WorldMapIsUnzippedOnceAndATappedCountryOrBoxOpensItsPage()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);
        app.Host.Tap("World map");

        // The page hides its loading popup two seconds after it first appears.
        Assert.True(app.Host.WaitUntil(() => app.Host.CurrentPage is WorldMapPage));
        var web = Shown<WorldMapWebView>(app);
        // UriPath is read on the main loop. It points at index.html unpacked under the app data
        // directory, not at the server.
        var index = app.Host.MainLoop.Invoke(() => web.UriPath);
        Assert.Equal(Path.Combine(app.Host.AppDataDirectory, "WorldMap", "index.html"), index);
        Assert.Contains("CSharp.PostCountry(name)", File.ReadAllText(index));

        // What the page's script bridge (CSharp.PostCountry, WebViewJavascriptInterface) does with a tap.
        void PostCountry(string name) => Run(app, app.Host.MainLoop.Invoke(() => web.CountryTappedCommand), name);
        // A box name opens a choice of countries; answering with one opens its page directly.
        PostCountry("box2");
        app.Host.AnswerDialog("Frankrijk");
        Assert.IsType<CountryDetailPage>(app.Host.CurrentPage);
        app.Host.Back();
        // A single country name asks for confirmation first. The dialog uses the map's Dutch name,
        // while the opened page has the English title "France".
        PostCountry("frankrijk");
        Assert.Contains("Do you want to open the information for Frankrijk?", app.Screen());
        app.Host.Tap("[Open]");
        Assert.True(app.Host.WaitUntil(() => app.Host.CurrentPage is CountryDetailPage));
        Assert.Equal("France", app.Host.CurrentPage.Title);

        app.Host.Back();
        app.Host.Back();
        app.Host.Tap("World map");
        Assert.True(app.Host.WaitUntil(() => app.Host.CurrentPage is WorldMapPage));
        // Exactly one zip download across both visits shows that the second visit reuses the
        // unpacked files.
        Assert.Single(app.Server.Requests, x => x.Path.EndsWith("worldmap-html.zip"));
    }

    [Fact]
    public void BrokenOrMissingWorldMapZipShowsTheNoMapMessage()
    {
        using var app = new TestApp();
        var zip = Path.Combine(app.ContentFolder, "files/worldmap/worldmap-html.zip");
        // Text in place of the zip makes unpacking fail, and the user sees the no-map message.
        File.WriteAllText(zip, "not a zip");
        app.OpenMainTabs(returningUser: true);
        const string noMap = "The world map is not available offline. Connect to the internet and try again.";

        app.Host.Tap("World map");
        Assert.Contains(noMap, app.Screen());
        app.Host.Tap("[OK]");

        // With the zip gone, no world map page opens and no index file is left behind in app data.
        File.Delete(zip);
        app.Host.Tap("World map");
        Assert.Contains(noMap, app.Screen());
        Assert.DoesNotContain("WorldMapPage", app.Screen());
        Assert.False(File.Exists(app.Get<IWorldMapService>().WorldMapHtmlIndexPath));
    }

    [Fact]
    public void HelpScreensShowTheirTopicFromTheContent()
    {
        using var app = new TestApp();
        // Dutch is chosen before the tabs open, so every help topic below comes from the Dutch
        // content.
        app.Do(() => { app.Get<IPreferredLanguageService>().SetAppLanguage(PreferredLanguage.Dutch); return Task.CompletedTask; });
        app.OpenMainTabs(returningUser: true);

        // The favourites header's help icon (it shows no text) is bound to this command.
        Run(app, ViewModel<HomeViewModel>(app).NavigateToFavoriteInformationCommand);
        Assert.Contains("Tik op het hartje", app.Screen());
        app.Host.Tap("Close");
        Assert.IsType<HomePage>(app.Host.CurrentPage);

        // The Receipts and Convert tabs reach their help through an "Information" item that opens
        // the same kind of page.
        app.Host.SelectTab("Receipts");
        app.Host.Tap("Information");
        Assert.Contains("Bewaar een foto van uw aankoopbon voor de douane.", app.Screen());
        app.Host.Tap("Close");

        app.Host.SelectTab("Convert");
        app.Host.Tap("Currency");
        app.Host.Tap("Information");
        Assert.Contains("De wisselkoersen zijn indicatief", app.Screen());
    }
}
