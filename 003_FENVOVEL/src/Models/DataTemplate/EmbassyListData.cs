/*
 * Groups a title, a share URL, carousel data and a list of content items.
 */
using System.Collections.ObjectModel;

namespace FENVOVEL.Models.DataTemplate
{
    public class EmbassyListData : IDataTemplate
    {
        public string Title { get; set; }

        public string ShareUrl { get; set; }

        public CarouselViewData CarouselViewData { get; set; }

        /// <summary>
        /// Starts as an empty collection, so items can be added at once; elements are typed as
        /// object, so different item types can share the list.
        /// </summary>
        public ObservableCollection<object> Content { get; set; } = new ObservableCollection<object>();
    }
}
