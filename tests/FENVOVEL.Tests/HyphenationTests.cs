/*
 * Checks that the hyphenation service puts soft hyphens into Dutch compounds; the test swaps them
 * for visible dashes before comparing.
 */
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Tests;

public class HyphenationTests
{
    [Fact]
    public void DutchWordsAreHyphenatedWithSoftHyphens()
    {
        using var app = new TestApp();

        var text = app.Get<IHyphenationService>().HyphenateText("Reisadvies voor noodgevallen: veiligheidsrisico").Replace('\u00AD', '-');

        Assert.Equal("Reis-ad-vies voor nood-ge-val-len: veiligheids-risico", text);
    }
}
