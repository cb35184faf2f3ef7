/*
 * Integration tests of the data service, run inside a TestApp that provides a content folder, a
 * request-logging server, a host with its own main loop and service lookup through Get. Each data
 * call is run on the host's MainLoop, and the test reads its DataResult synchronously. The tests
 * cover parsing and flattening of country content items, caching with If-Modified-Since, fallback
 * to embedded data when offline, and favourites kept in the database.
 */
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Database;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using Microsoft.Maui.Networking;

namespace FENVOVEL.Tests;

public class ContentTests
{
    [Fact]
    public void CountryContentItemsParseAndListsAreFlattened()
    {
        using var app = new TestApp();
        // The file sits at the API path for country 99, so a NetworkOnly fetch of that id returns
        // this JSON.
        File.WriteAllText(Path.Combine(app.ContentFolder, "api/en/v2/country/99.json"), """
            { "Id": 99, "Name": "Testland", "TravelAdviceIntroductionContent": [
              { "ContentItemType": "H1", "Text": "Title" },
              { "ContentItemType": "P", "Text": "Paragraph" },
              { "ContentItemType": "Unknown", "Text": "A kind this version does not know" },
              { "ContentItemType": "UL", "Items": [ { "ContentItemType": "LI", "Text": "a" }, { "ContentItemType": "LI", "Text": "b" } ] },
              { "ContentItemType": "OL", "Items": [ { "ContentItemType": "LI", "Text": "one" }, { "ContentItemType": "LI", "Text": "two" } ] },
              { "ContentItemType": "Button", "Text": "Call", "Uri": "tel:0612345678" },
              { "ContentItemType": "Spacer" } ] }
            """);

        // InvokeAsync waits for the call on the host's main loop and returns its DataResult. The
        // trailing .Result is that result's country, not a task's result.
        var country = app.Host.MainLoop.InvokeAsync(() => app.Get<IDataService>().GetCountryAsync(99, RetrievalMode.NetworkOnly)).Result;

        var items = country.TravelAdviceIntroductionContent;
        // The Unknown item is dropped, and each UL and OL is replaced in place by its two LI
        // children, leaving eight items in document order.
        Assert.Equal([typeof(ContentHeader), typeof(ContentParagraph), typeof(ContentListItem), typeof(ContentListItem),
                      typeof(ContentListItem), typeof(ContentListItem), typeof(ContentButton), typeof(ContentSpacer)], items.Select(x => x.GetType()));
        var listItems = items.OfType<ContentListItem>().ToList();
        Assert.Equal(["a", "b", "one", "two"], listItems.Select(x => x.Text));
        // Bullets get Index 0, while numbered items count from 1. So a and b give 0,0 and one and
        // two give 1,2.
        Assert.Equal([0, 0, 1, 2], listItems.Select(x => x.Index));
        // First and last flags are set per list, so each two-item list gives true,false for first
        // and false,true for last.
        Assert.Equal([true, false, true, false], listItems.Select(x => x.IsFirstItem));
        Assert.Equal([false, true, false, true], listItems.Select(x => x.IsLastItem));
        Assert.Equal("tel:0612345678", items.OfType<ContentButton>().Single().Uri);
    }

    [Fact]
    public void NetworkResultIsCachedAndA304KeepsTheCache()
    {
        using var app = new TestApp();
        var data = app.Get<IDataService>();
        DataResult<List<ContentBlock>> News() => app.Host.MainLoop.InvokeAsync(() => data.GetNewsItemsAsync(RetrievalMode.Default));
        // Requests made before this point are skipped, so only this test's news requests are
        // counted.
        var requestsBefore = app.Server.Requests.Count;

        var first = News();
        var second = News();

        var newsRequests = app.Server.Requests.Skip(requestsBefore).Where(x => x.Path.EndsWith("newsitems")).ToList();
        Assert.Equal(DataResultOrigin.Network, first.DataResultOrigin);
        // The first fetch has no cached copy and sends no If-Modified-Since. The second sends one,
        // and the server answers 304.
        Assert.Null(newsRequests[0].IfModifiedSince);
        Assert.NotNull(newsRequests[1].IfModifiedSince);
        Assert.Equal(304, newsRequests[1].StatusCode);
        // After the 304 the origin is still Network, and the cached list supplies the same titles.
        Assert.Equal(DataResultOrigin.Network, second.DataResultOrigin);
        Assert.Equal(first.Result.Select(x => x.Title), second.Result.Select(x => x.Title));

        // With the host set offline, the same Default call is answered from the cache.
        app.Host.NetworkAccess = NetworkAccess.None;
        var offline = News();
        Assert.Equal(DataResultOrigin.Cache, offline.DataResultOrigin);
        Assert.Equal(first.Result.Select(x => x.Title), offline.Result.Select(x => x.Title));
    }

    [Fact]
    public void OfflineWithoutCacheFallsBackToTheEmbeddedData()
    {
        // The app starts without network, so there is no cached data to fall back on.
        using var app = new TestApp(online: false);

        var countries = app.Host.MainLoop.InvokeAsync(() => app.Get<IDataService>().GetCountriesAsync(RetrievalMode.Default));
        var news = app.Host.MainLoop.InvokeAsync(() => app.Get<IDataService>().GetNewsItemsAsync(RetrievalMode.Default));

        // Countries fall back to embedded data. News has no such fallback, so it reports no data
        // and an error message.
        Assert.True(countries.IsDataAvailable);
        Assert.NotEmpty(countries.Result);
        Assert.False(news.IsDataAvailable);
        Assert.False(string.IsNullOrEmpty(news.ErrorMessage));
    }

    [Fact]
    public void FavoritesAreStoredAndRemovedInTheDatabase()
    {
        using var app = new TestApp();
        var data = app.Get<IDataService>();
        var countries = app.Get<ICountriesService>();
        var database = app.Get<IDatabaseService>();
        var all = app.Host.MainLoop.InvokeAsync(() => data.GetCountriesAsync(RetrievalMode.Default)).Result;

        // Do runs the async block and waits. The toggles add all[0], add all[1], then remove
        // all[0].
        app.Do(async () =>
        {
            await countries.ToggleFavoriteAsync(all[0]);
            await countries.ToggleFavoriteAsync(all[1]);
            await countries.ToggleFavoriteAsync(all[0]);
        });

        var rows = app.Host.MainLoop.InvokeAsync(() => database.GetItemsAsync<FavoriteCountry>());
        // Only all[1] is left as a row, and a CacheOnly reload flags only it, so IsFavorite
        // follows the database.
        Assert.Equal([all[1].Id], rows.Select(x => x.CountryId));
        var reloaded = app.Host.MainLoop.InvokeAsync(() => data.GetCountriesAsync(RetrievalMode.CacheOnly)).Result;
        Assert.Equal([all[1].Id], reloaded.Where(x => x.IsFavorite).Select(x => x.Id));
    }
}
