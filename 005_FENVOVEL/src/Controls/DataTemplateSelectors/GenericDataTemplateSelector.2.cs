/*
 * Picks the DataTemplate for each item a bound view shows by testing the item's runtime type
 * against a fixed set of model types. Every template is a settable property, so whoever creates
 * the selector must assign them; an unassigned one makes the selector return null for its type.
 * Content headers take a second step through SelectHeaderTemplate, which splits them by heading
 * level. A type with no arm throws instead of falling back to DefaultItemTemplate, which only
 * DefaultItemData gets.
 */
using FENVOVEL.Models;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.DataTemplate;

namespace FENVOVEL.Controls.DataTemplateSelectors;

public class GenericDataTemplateSelector : DataTemplateSelector
{
    #region Templates

    public DataTemplate MapImageTemplate { get; set; }
    public DataTemplate ChooseCountryButtonTemplate { get; set; }
    public DataTemplate CountryItemTemplate { get; set; }
    public DataTemplate CountryDetailsBlockTemplate { get; set; }
    public DataTemplate CountryHeaderTemplate { get; set; }
    public DataTemplate CountryEmptyTemplate { get; set; }
    public DataTemplate DouaneBarTemplate { get; set; }
    public DataTemplate ContentHeaderTemplate { get; set; }
    public DataTemplate ContentSubHeaderTemplate { get; set; }
    public DataTemplate ContentParagraphTemplate { get; set; }
    public DataTemplate ContentListTemplate { get; set; }
    public DataTemplate ContentListItemTemplate { get; set; }
    public DataTemplate EmbassyMapTemplate { get; set; }
    public DataTemplate EmbassyItemTemplate { get; set; }
    public DataTemplate HyperlinkItemTemplate { get; set; }
    public DataTemplate NewsItemTemplate { get; set; }
    public DataTemplate DefaultItemTemplate { get; set; }
    public DataTemplate MarginBarTemplate { get; set; }
    public DataTemplate ContentButtonTemplate { get; set; }
    public DataTemplate ContentSpacerTemplate { get; set; }
    public DataTemplate ContentBlockTemplate { get; set; }
    public DataTemplate WorldMapButtonTemplate { get; set; }
    public DataTemplate EmbassyListTemplate { get; set; }
    public DataTemplate BzCountryContentBlockTemplate { get; set; }
    public DataTemplate DouaneCountryContentBlockTemplate { get; set; }
    public DataTemplate ContentBlockCarouselTemplate { get; set; }
    public DataTemplate InformationServiceTemplate { get; set; }
    public DataTemplate CarouselViewTemplate { get; set; }

    #endregion

    /// <summary>
    /// A null item matches no type pattern, so it reaches the discard arm, where item.GetType()
    /// throws NullReferenceException rather than NotImplementedException.
    /// </summary>
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        // Arms are tested from top to bottom and the first matching type wins, so if one listed
        // type derived from another, the derived type's arm would have to stay above the base
        // type's arm.
        return item switch
        {
            // World Map
            MapImageData => MapImageTemplate,
            WorldMapButtonData => WorldMapButtonTemplate,

            // Choose Country
            ChooseCountryData => ChooseCountryButtonTemplate,

            // Country Item
            CountrySummary => CountryItemTemplate,
            HeaderData => CountryHeaderTemplate,
            EmptyData => CountryEmptyTemplate,

            // Country Details
            CountryDetailsBlockData => CountryDetailsBlockTemplate,
            BzContentBlockData => BzCountryContentBlockTemplate,
            DouaneContentBlockData => DouaneCountryContentBlockTemplate,
            ContentBlockCarouselData => ContentBlockCarouselTemplate,
            InformationServiceData => InformationServiceTemplate,
            CarouselViewData => CarouselViewTemplate,

            // Douane Bar
            DouaneBarData => DouaneBarTemplate,

            // Content
            ContentHeader header => SelectHeaderTemplate(header),
            ContentParagraph => ContentParagraphTemplate,
            ContentList => ContentListTemplate,
            ContentListItem => ContentListItemTemplate,
            ContentButton => ContentButtonTemplate,
            ContentSpacer => ContentSpacerTemplate,
            ContentBlock => ContentBlockTemplate,

            // Embassy
            EmbassyMapData => EmbassyMapTemplate,
            Embassy => EmbassyItemTemplate,

            // External Links
            Hyperlink => HyperlinkItemTemplate,


            NewsItem => NewsItemTemplate,

            DefaultItemData => DefaultItemTemplate,

            // Embassy list
            EmbassyListData => EmbassyListTemplate,

            _ => throw new NotImplementedException($"No template found for {item.GetType()}")
        };

    }

    /// <summary>
    /// OnSelectTemplate calls this only with ContentHeader items, so the as-cast below is non-null
    /// there; any other argument leaves header null, and the next line then throws.
    /// </summary>
    private DataTemplate SelectHeaderTemplate(object item)
    {
        ContentHeader? header = item as ContentHeader;

        // Folds every value except H1 into H2. For example, an H3 header, or even one tagged P or
        // Unknown, becomes H2 and so gets ContentSubHeaderTemplate.
        ContentItemType type = header.ContentItemType switch
        {
            ContentItemType.H1 => ContentItemType.H1,
            _ => ContentItemType.H2
        };

        return type switch
        {
            ContentItemType.H1 => ContentHeaderTemplate,
            _ => ContentSubHeaderTemplate
        };
    }
}
