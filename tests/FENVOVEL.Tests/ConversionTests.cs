/*
 * UI tests that drive the converter screens by tapping labelled elements and typing through the
 * TestApp host, then matching the screen text. OpenConverter starts an app as a returning user,
 * optionally in a given data folder and after editing its content. It then opens one converter
 * from the Convert tab. Keys taps keypad buttons whose labels are bracketed digits or marks.
 * Amounts are shown with a comma as the decimal mark and dots between thousands, as in 1.500 and
 * 12,5.
 */
using FENVOVEL.Pages;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Tests;

/// <summary>The converter menu and the currency, volume and weight converters on the sample conversion data.</summary>
public class ConversionTests
{
    /// <summary>The screen's texts in order, one " | " between them.</summary>
    private static string Shown(TestApp app) =>
        string.Join(" | ", app.Screen().Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0));

    /// <summary>
    /// prepare runs before the tabs open, so any edit to the content takes effect on the first
    /// load. Passing the same dataFolder lets a second app see what the first one saved.
    /// </summary>
    private static TestApp OpenConverter(string converter, string dataFolder = null, Action<TestApp> prepare = null)
    {
        var app = new TestApp(dataFolder: dataFolder);
        prepare?.Invoke(app);
        app.OpenMainTabs(returningUser: true);
        app.Host.SelectTab("Convert");
        app.Host.Tap(converter);
        return app;
    }

    private static void Keys(TestApp app, string keys)
    {
        foreach (var key in keys)
        {
            // Each character taps its bracketed key; for example, '5' taps "[5]". '<' taps the key
            // labelled "[]", which deletes the last character.
            app.Host.Tap(key == '<' ? "[]" : $"[{key}]");
        }
    }

    [Fact]
    public void MenuOpensTheThreeConverters()
    {
        // Currency is checked by its view model and the other two by page type. Back returns to
        // the converter menu between checks.
        using var app = OpenConverter("Currency");
        Assert.IsType<CurrencyConversionViewModel>(app.Host.CurrentPage.BindingContext);
        app.Host.Back();
        app.Host.Tap("Volume");
        Assert.IsType<VolumeConversionPage>(app.Host.CurrentPage);
        app.Host.Back();
        app.Host.Tap("Weight");
        Assert.IsType<WeightConversionPage>(app.Host.CurrentPage);
    }

    [Fact]
    public void CurrencyConvertsFromEuroAndRemembersTheChosenUnits()
    {
        // A folder shared by both app instances below, so the restarted app reads the unit choice
        // stored by the first.
        var dataFolder = Path.Combine(Path.GetTempPath(), "fenvovel-" + Guid.NewGuid().ToString("N"));
        using (var app = OpenConverter("Currency", dataFolder))
        {
            Keys(app, "12,5");
            // 12,5 EUR converts to 14,32 USD with the sample rates, whose date is shown under the
            // result.
            Assert.Contains("EUR | 12,5 | USD | 14,32 | Exchange rates of 12 June 2025", Shown(app));

            app.Host.Tap("USD");
            // Tapping the target unit opens the picker as the only modal page, and choosing a unit
            // closes it again.
            Assert.IsType<ConversionUnitSelectionPage>(app.Host.Window.Navigation.ModalStack.Single());
            app.Host.Type("Search currency", "pound");
            app.Host.Tap("UNITED KINGDOM - POUND");
            Assert.Empty(app.Host.Window.Navigation.ModalStack);
            Assert.Contains("EUR | 12,5 | GBP | 10,59", Shown(app));

            // Deleting the 5 leaves 12 EUR. After the swap, GBP becomes the input with 10,16, and
            // EUR shows 12,00 as the result.
            Keys(app, "<");
            // The swap button (an image without text) runs this command of the page's view model.
            app.Do(async () => ((CurrencyConversionViewModel)app.Host.CurrentPage.BindingContext).SwapItemCommand.Execute(null));
            Assert.Contains("GBP | 10,16 | EUR | 12,00", Shown(app));

            app.Host.Tap("Information");
            Assert.Contains("== GenericInformationPage: About exchange rates", app.Screen());
        }

        // The restarted converter keeps GBP as the target unit, but the amount starts again at 0.
        using var restarted = OpenConverter("Currency", dataFolder);
        Assert.Contains("EUR | 0 | GBP | 0", Shown(restarted));
    }

    [Fact]
    public void VolumeConvertsLitresToUsGallons()
    {
        using var app = OpenConverter("Volume");
        Keys(app, "10");
        // 10 litres show as 2,6417 US gallons and, after the switch, as 2,1997 imperial gallons.
        Assert.Contains("l | 10 | us.gal | 2,6417", Shown(app));

        app.Host.Tap("us.gal");
        app.Host.Tap("Imperial Gallon");
        Assert.Contains("l | 10 | imp.gal | 2,1997", Shown(app));

        // Zeros typed as decimals stay, so the next digit lands in the fourth decimal.
        Keys(app, ",0005");
        // Typing ",0005" turns 10 into 10,0005 because the typed zeros are kept as decimals.
        Assert.Contains("l | 10,0005 | imp.gal | 2,1998", Shown(app));
    }

    [Fact]
    public void WeightConvertsWithTheWeightItems()
    {
        using var app = OpenConverter("Weight");
        Keys(app, "1500");
        // 1500 gr is shown with a dot as thousands separator and converts to 1,5 kg.
        Assert.Contains("gr | 1.500 | kg | 1,5", Shown(app));

        app.Host.Tap("kg");
        app.Host.Tap("Pound");
        // Choosing a unit returns to the same weight page instead of leaving it.
        Assert.IsType<WeightConversionPage>(app.Host.CurrentPage);
        Assert.Contains("gr | 1.500 | lb | 3,307", Shown(app));
    }

    [Fact]
    public void WeightWithoutUnitsShowsOutOfRange()
    {
        // Replaces WeightItems with an empty array in the content the app loads.
        static void NoWeightUnits(TestApp app)
        {
            var data = Path.Combine(app.ContentFolder, "api/en/v2/conversiondata.json");
            var json = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(data));
            json["WeightItems"] = new Newtonsoft.Json.Linq.JArray();
            File.WriteAllText(data, json.ToString());
        }
        using var app = OpenConverter("Weight", prepare: NoWeightUnits);

        // Without units the view model uses an empty unit of factor 0: the conversion fails once, not endlessly.
        Keys(app, "5");
        Assert.Contains("Weight | 1 | Out of range", Shown(app));
    }

    [Fact]
    public void AnEleventhCharacterIsRefused()
    {
        using var app = OpenConverter("Currency");
        // A ninth digit would make the shown amount 123.456.789, eleven characters. It is refused,
        // so 12.345.678 stays.
        Keys(app, "123456789");
        Assert.Contains("EUR | 12.345.678 | USD | 14.140.739,58", Shown(app));
    }

    [Fact]
    public void ASecondDecimalMarkIsRefused()
    {
        using var app = OpenConverter("Currency");
        // The last comma is ignored, so the amount stays 1,5.
        Keys(app, "1,5,");
        Assert.Contains("EUR | 1,5 | USD | 1,72", Shown(app));
    }

    [Fact]
    public void AUnitFilterThatMatchesNothingShowsNoResults()
    {
        using var app = OpenConverter("Currency");
        app.Host.Tap("USD");
        app.Host.Type("Search currency", "xyz");
        // Only the text after the picker's heading is checked, so the converter page under it
        // cannot satisfy the asserts.
        var picker = app.Screen().Split("== ConversionUnitSelectionPage")[1];
        Assert.Contains("Exchange rate unknown", picker);
        Assert.Contains("No results", picker);
        Assert.DoesNotContain("Euro", picker);
    }
}
