/*
 * UI tests of the country screens, run through TestApp. They cover favourites on Home, news
 * detail, country search, favourite toggling with its alert prompt, the country overview with
 * refresh and offline cache, and the travel advice, topic and customs pages. OpenCountry opens the
 * main tabs as a returning user, goes to search and taps a country, using a new app or the
 * caller's. Screen() gives an indented text dump of the shown pages, with page headings written as
 * "== Name", which asserts match in parts. Some tests edit the served content or stop the server
 * during the test.
 */
using FENVOVEL.Models.Database;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Tests;

public class CountriesTests
{
    /// <summary>
    /// Uses the given app or makes a new one; in both cases the caller disposes it.
    /// </summary>
    private static TestApp OpenCountry(string name, TestApp app = null)
    {
        app ??= new TestApp();
        app.OpenMainTabs(returningUser: true);
        app.Host.Tap("Search for a country");
        app.Host.Tap(name);
        return app;
    }

    [Fact]
    public void HomeShowsFavoritesSortedWithTheirUpdateMarks()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);
        app.Host.Tap("Search for a country");
        // Tapping "Name Add to favourites" marks a country without opening it. Spain is then
        // opened, so only Spain gets cached data.
        app.Host.Tap("Spain Add to favourites");
        app.Host.Tap("Japan Add to favourites");
        app.Host.Tap("Spain");
        app.Host.Back();
        app.Host.Back();
        var home = app.Screen();
        // Favourites are listed by name. Japan, never opened, shows "No information available
        // yet", while Spain shows no mark. The dump's indentation is part of the match.
        Assert.Contains("Japan\n              No information available yet\n              Spain\n", home.Replace("\r", ""));

        // The server says Spain changed after it was cached: Home marks it on its next load.
        var lastModified = Path.Combine(app.ContentFolder, "api/en/v2/countries/lastmodified.json");
        // Moves Spain's last-modified time on the server to tomorrow, later than its cached copy,
        // so Home flags Spain on its next load.
        File.WriteAllText(lastModified, File.ReadAllText(lastModified).Replace("2025-06-10T09:30:00Z", DateTime.UtcNow.AddDays(1).ToString("s") + "Z"));
        app.OpenMainTabs();
        Assert.Contains("Spain\n              This information may be out of date", app.Screen().Replace("\r", ""));
    }

    [Fact]
    public void NewsItemOpensItsDetail()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);

        app.Host.Tap("Travelling this summer? Check the travel advice");

        var screen = app.Screen();
        Assert.Contains("== ContentBlockDetailPage: Travelling this summer? Check the travel advice", screen);
        Assert.Contains("Turn on notifications for your favourite countries.", screen);
    }

    [Fact]
    public void SearchMatchesNameNormalizedNameAndTags()
    {
        using var app = new TestApp();
        app.OpenMainTabs(returningUser: true);
        app.Host.Tap("Search for a country");
        // Lists which of the four sample countries appear on the screen, in this fixed order.
        string Countries() => string.Join(",", new[] { "France", "Japan", "Spain", "United States of America" }.Where(app.Screen().Contains));

        // Type finds the entry by its current text: first the placeholder, then the previous
        // query.
        app.Host.Type("Search for a country", "spa");
        Assert.Equal("Spain", Countries());
        // "frankrijk" finds France although it is not the shown name, "tokyo" finds Japan, and an
        // empty query lists all four again.
        app.Host.Type("spa", "frankrijk");
        Assert.Equal("France", Countries());
        app.Host.Type("frankrijk", "tokyo");
        Assert.Equal("Japan", Countries());
        app.Host.Type("tokyo", "zzz");
        Assert.Equal("", Countries());
        app.Host.Type("zzz", "");
        Assert.Equal("France,Japan,Spain,United States of America", Countries());
    }

    [Fact]
    public void FavoriteOnCountryDetailAsksAboutAlertsWhenRemoved()
    {
        using var app = OpenCountry("Spain");
        // The outline icon marks a country that is not a favourite. Tapping it stores a row with
        // CountryId 2, Spain in the sample data.
        app.Host.Tap("fav_outline_wit");
        var database = app.Get<IDatabaseService>();
        Assert.Equal([2], app.Host.MainLoop.InvokeAsync(() => database.GetItemsAsync<FavoriteCountry>()).Select(x => x.CountryId));

        // With alerts on for Spain, removing the favourite asks whether to switch them off too.
        app.Host.MainLoop.Invoke(() => database.Insert(new NotificationEnabledCountry { CountryId = 2 }));
        // Reopening Spain shows the filled icon, and tapping that one removes the favourite.
        app.Host.Back();
        app.Host.Tap("Spain");
        app.Host.Tap("fav_wit");
        Assert.Contains("You have alerts on for Spain.", app.Screen());
        // "Keep alerts" removes the favourite row but leaves the alert row.
        app.Host.Tap("Keep alerts");

        Assert.Empty(app.Host.MainLoop.InvokeAsync(() => database.GetItemsAsync<FavoriteCountry>()));
        Assert.NotEmpty(app.Host.MainLoop.InvokeAsync(() => database.GetItemsAsync<NotificationEnabledCountry>()));
    }

    [Fact]
    public void CountryOverviewShowsItsBlocksAndFallsBackToTheCacheWhenTheServerIsGone()
    {
        using var app = OpenCountry("Spain");
        var screen = app.Screen();
        Assert.Contains("Different customs rules apply here than in the rest of the EU.", screen);
        Assert.Contains("Travel advice", screen);
        Assert.Contains("Customs rules", screen);
        // The map is taken from the view model's ContentViews. Its URL is the server base followed
        // by the image path.
        var map = app.Host.MainLoop.Invoke(() => ((FENVOVEL.ViewModels.CountryDetailViewModel)app.Host.CurrentPage.BindingContext).ContentViews.OfType<MapImageData>().Single());
        Assert.Equal(app.Server.BaseUrl.TrimEnd('/') + "/files/images/countries/spanje.png", map.ImageSource);
        var countryRequests = app.Server.Requests.Count(x => x.Path.EndsWith("country/2"));

        // Pull-to-refresh fetches country 2 once more, counted by request path.
        app.Host.PullToRefresh();
        Assert.Equal(countryRequests + 1, app.Server.Requests.Count(x => x.Path.EndsWith("country/2")));

        app.Host.Back();
        // With the server gone, reopening Spain shows the cached content with a "Last updated:"
        // note.
        app.Server.Dispose();
        app.Host.Tap("Spain");
        Assert.Contains("Last updated:", app.Screen());
        Assert.Contains("Different customs rules apply here than in the rest of the EU.", app.Screen());
    }

    [Fact]
    public void TravelAdviceShowsItsChangesAndShares()
    {
        using var app = OpenCountry("Spain");

        app.Host.Tap("Travel advice");
        app.Host.Tap("Share");

        Assert.Contains("Changes to the travel advice", app.Screen());
        // The host records the share request as title, empty text and the advice URL.
        Assert.Contains("Share: Travel advice |  | https://travel-advice.example/en/reisadvies/spanje", app.Host.Requests);
    }

    [Fact]
    public void TopicsOpenTheirSwipeableDetailWhichShares()
    {
        using var app = OpenCountry("Spain");

        app.Host.Tap("All topics");
        app.Host.Tap("Road safety");
        // Tapping "delen" shares the open topic, which the host records as a request starting with
        // "Share:".
        app.Host.Tap("delen");

        var screen = app.Screen();
        Assert.Contains("== CarouselContentBlockDetailPage", screen);
        Assert.Contains("Security risks", screen);
        Assert.Contains(app.Host.Requests, x => x.StartsWith("Share:"));
    }

    [Fact]
    public void CustomsTopicsOfACountry()
    {
        using var app = OpenCountry("Spain");

        // Opens Spain's customs topics as a ContentBlockListPage titled Customs.
        app.Host.Tap("Customs rules");

        var screen = app.Screen();
        Assert.Contains("== ContentBlockListPage: Customs", screen);
        Assert.Contains("Canary Islands: other rules", screen);
    }
}
