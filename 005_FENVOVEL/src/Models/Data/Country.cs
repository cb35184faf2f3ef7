/*
 * The full country record. It extends the summary with travel-advice text, image and flag URLs, a
 * customs classification, content blocks from two sources and the country's embassies. The
 * introduction is kept both as parsed items and as raw text.
 */
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models.Data;

public class Country : CountrySummary
{
    public string LinkedBzCountryName { get; set; }
    public string TravelAdviceCanonicalUrl { get; set; }
    public string TravelAdviceModificationDate { get; set; }
    public string TravelAdviceModifications { get; set; }
    public IList<IContentItem> TravelAdviceIntroductionContent { get; set; }
    public string RawTravelAdviceIntroductionContent { get; set; }
    public string ImageUrl { get; set; }
    public string FlagUrl { get; set; }
    public DouaneCountryType DouaneCountryType { get; set; }
    public IList<ContentBlock> BzContent { get; set; }
    public IList<ContentBlock> DouaneContent { get; set; }
    public IList<Embassy> Embassies { get; set; }
}
