/*
 * Picks a DataTemplate for each list item from its TemplateType value, with one settable template
 * property for each enum member handled below. Nothing here fills these properties; in the shown
 * code, MyStyles assigns them when it builds the "ContentSelector" resource, taking each template
 * by key from dictionaries loaded earlier. A property left unset makes the selector return null
 * for its type. Items that are not a TemplateType, and enum values without a case, fall back to
 * the choose-country button template.
 */
using FFImageLoading.Maui;
using FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;
using FENVOVEL.Utils.Enums;
using Preferences = Microsoft.Maui.Storage.Preferences;

namespace FENVOVEL.Controls.DataTemplateSelectors
{
    /// <summary>
    /// Template selector that returns a data template based on the item type.
    /// </summary>
    public class GenericDataTemplateSelector : DataTemplateSelector
    {        
        /// <summary>
        /// The fallback template: it is used for ChooseCountryButton items, for non-TemplateType
        /// items and for unmatched enum values alike, so it should be set whenever the others are.
        /// </summary>
        public DataTemplate? ChooseCountryButtonTemplate { get; set; }
        /// <summary>
        /// Used for CountryHeaderAndButton items; this property name differs from the enum member
        /// name.
        /// </summary>
        public DataTemplate? CountryHeaderTemplate { get; set; }
        public DataTemplate? CountryItemTemplate { get; set; }
        public DataTemplate? CountryDetailsBlockTemplate { get; set; }
        public DataTemplate? CountryEmptyTemplate { get; set; }
        public DataTemplate? MapImageTemplate { get; set; }        
        public DataTemplate? DouaneBarTemplate { get; set; }
        public DataTemplate? MarginBarTemplate { get; set; }
        public DataTemplate? ContentHeaderTemplate { get; set; }
        public DataTemplate? ContentSubHeaderTemplate { get; set; }
        public DataTemplate? ContentParagraphTemplate { get; set; }
        public DataTemplate? ContentListTemplate { get; set; }
        public DataTemplate? ContentListItemTemplate { get; set; }        
        public DataTemplate? EmbassyMapTemplate { get; set; }
        public DataTemplate? EmbassyItemTemplate { get; set; }
        public DataTemplate? DefaultItemTemplate { get; set; }
        public DataTemplate? HyperlinkItemTemplate { get; set; }
        public DataTemplate? NewsItemTemplate { get; set; }        
        public DataTemplate? ContentButtonTemplate { get; set; }
        public DataTemplate? ContentSpacerTemplate { get; set; }
        public DataTemplate? ContentBlockTemplate { get; set; }
        public DataTemplate? WorldMapButtonTemplate { get; set; }
        public DataTemplate? EmbassyListTemplate { get; set; }                

        /// <summary>
        /// Called for each item the bound view has to show. The container is not consulted, so a
        /// given TemplateType value always gets the same template whatever view hosts it.
        /// </summary>
        protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
        {
            // A null item, a boxed int or any model object also takes this path, so the caller
            // gets the fallback template rather than an exception.
            if (item is not TemplateType type)
                return ChooseCountryButtonTemplate;

            // Example: TemplateType.NewsItem returns NewsItemTemplate. An integer cast to
            // TemplateType that matches no listed member reaches the discard arm and returns
            // ChooseCountryButtonTemplate.
            var template = type switch
            {
                TemplateType.ChooseCountryButton => ChooseCountryButtonTemplate,
                TemplateType.CountryHeaderAndButton => CountryHeaderTemplate,
                TemplateType.CountryItem => CountryItemTemplate,
                TemplateType.CountryDetailsBlock => CountryDetailsBlockTemplate,
                TemplateType.CountryEmpty => CountryEmptyTemplate,
                TemplateType.MapImage => MapImageTemplate,                
                TemplateType.DouaneBar => DouaneBarTemplate,
                TemplateType.MarginBar => MarginBarTemplate,
                TemplateType.ContentHeader => ContentHeaderTemplate,
                TemplateType.ContentSubHeader => ContentSubHeaderTemplate,
                TemplateType.ContentParagraph => ContentParagraphTemplate,
                TemplateType.ContentList => ContentListTemplate,
                TemplateType.ContentListItem => ContentListItemTemplate,                
                TemplateType.EmbassyMap => EmbassyMapTemplate,
                TemplateType.EmbassyItem => EmbassyItemTemplate,
                TemplateType.DefaultItem => DefaultItemTemplate,
                TemplateType.HyperlinkItem => HyperlinkItemTemplate,
                TemplateType.NewsItem => NewsItemTemplate,                
                TemplateType.ContentButton => ContentButtonTemplate,
                TemplateType.ContentSpacer => ContentSpacerTemplate,
                TemplateType.ContentBlock => ContentBlockTemplate,
                TemplateType.WorldMapButton => WorldMapButtonTemplate,
                TemplateType.EmbassyList => EmbassyListTemplate,                
                _ => ChooseCountryButtonTemplate
            };

            // May be null when the matching property was never assigned.
            return template;
        }
    }
}
