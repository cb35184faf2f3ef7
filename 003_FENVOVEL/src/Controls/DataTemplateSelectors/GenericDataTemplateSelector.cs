/*
 * Chooses the Xamarin.Forms DataTemplate for a bound item by matching the item's runtime type
 * against a fixed list of model types. Each model type maps to one template property. The
 * templates are assigned from outside through the public properties; the selector only chooses
 * among them. It returns whatever the chosen property holds, which is null if that property was
 * never set. Content headers are further split by heading level, and any type not listed throws.
 */
using System;
using Xamarin.Forms;
using FENVOVEL.Models;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;

namespace FENVOVEL.Controls.DataTemplateSelectors
{
    public class GenericDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MapImageTemplate { get; set; }
        public DataTemplate ChooseCountryButtonTemplate { get; set; }
        public DataTemplate CountryItemTemplate { get; set; }
        public DataTemplate BzCountryContentBlockTemplate { get; set; }
        public DataTemplate DouaneCountryContentBlockTemplate { get; set; }
        public DataTemplate CountryHeaderTemplate { get; set; }
        public DataTemplate CountryEmptyTemplate { get; set; }
        public DataTemplate ContentBlockCarouselTemplate { get; set; }
        public DataTemplate DouaneBarTemplate { get; set; }
        public DataTemplate ContentHeaderTemplate { get; set; }
        public DataTemplate ContentSubHeaderTemplate { get; set; }
        public DataTemplate ContentParagraphTemplate { get; set; }
        public DataTemplate ContentListTemplate { get; set; }
        public DataTemplate ContentListItemTemplate { get; set; }
        public DataTemplate EmbassyMapTemplate { get; set; }
        public DataTemplate EmbassyItemTemplate { get; set; }
        public DataTemplate InformationServiceTemplate { get; set; }
        public DataTemplate HyperlinkItemTemplate { get; set; }
        public DataTemplate NewsItemTemplate { get; set; }
        public DataTemplate DefaultItemTemplate { get; set; }
        public DataTemplate MarginBarTemplate { get; set; }
        public DataTemplate ContentButtonTemplate { get; set; }
        public DataTemplate ContentSpacerTemplate { get; set; }
        public DataTemplate WorldMapButtonTemplate { get; set; }
        public DataTemplate CarouselViewTemplate { get; set; }
        public DataTemplate EmbassyListTemplate { get; set; }

        /// <summary>
        /// Xamarin.Forms calls this for each item. The switch tests its cases from top to bottom
        /// and returns the first match. Case order matters only where one listed class derives from
        /// another; the compiler rejects a case placed after one that already covers it. A null
        /// item matches no type pattern and reaches default, where item.GetType() throws
        /// NullReferenceException.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch (item)
            {
                case MapImageData _:
                    return MapImageTemplate;
                case ChooseCountryData _:
                    return ChooseCountryButtonTemplate;
                case CountrySummary _:
                    return CountryItemTemplate;
                case BzContentBlockData _:
                    return BzCountryContentBlockTemplate;
                case DouaneContentBlockData _:
                    return DouaneCountryContentBlockTemplate;
                case HeaderData _:
                    return CountryHeaderTemplate;
                case EmptyData _:
                    return CountryEmptyTemplate;
                case ContentBlockCarouselData _:
                    return ContentBlockCarouselTemplate;
                case DouaneBarData _:
                    return DouaneBarTemplate;
                // Headers need a heading-level check, so this case delegates to
                // SelectHeaderTemplate instead of returning a template directly.
                case ContentHeader _:
                    return SelectHeaderTemplate(item);
                case ContentParagraph _:
                    return ContentParagraphTemplate;
                case ContentList _:
                    return ContentListTemplate;
                case ContentListItem _:
                    return ContentListItemTemplate;
                case ContentButton _:
                    return ContentButtonTemplate;
                case ContentSpacer _:
                    return ContentSpacerTemplate;
                case EmbassyMapData _:
                    return EmbassyMapTemplate;
                case Embassy _:
                    return EmbassyItemTemplate;
                case InformationServiceData _:
                    return InformationServiceTemplate;
                case Hyperlink _:
                    return HyperlinkItemTemplate;
                case NewsItem _:
                    return NewsItemTemplate;
                case WorldMapButtonData _:
                    return WorldMapButtonTemplate;
                case DefaultItemData _:
                    return DefaultItemTemplate;
                case CarouselViewData _:
                    return CarouselViewTemplate;
                case EmbassyListData _:
                    return EmbassyListTemplate;
                // Reaching this line means an item of a type with no case above was bound. The
                // message includes the item's runtime type name.
                default:
                    throw new NotImplementedException($"No template found for {item.GetType()}");
            }
        }

        /// <summary>
        /// This is only reached from the ContentHeader case, so the as-cast cannot yield null here.
        /// H1 maps to ContentHeaderTemplate. Every other value, such as H3, goes to
        /// ContentSubHeaderTemplate.
        /// </summary>
        private DataTemplate SelectHeaderTemplate(object item)
        {
            var contentHeader = item as ContentHeader;
            return contentHeader.ContentItemType == ContentItemType.H1 ? ContentHeaderTemplate : ContentSubHeaderTemplate;
        }
    }
}
