/*
 * Template data for an embassy list: a title, a share URL, an observable content collection that
 * starts empty, and carousel data.
 */
using System.Collections.ObjectModel;

namespace FENVOVEL.Models.DataTemplate;

public class EmbassyListData : IDataTemplate
{
    public string Title { get; set; }
    public string ShareUrl { get; set; }
    public ObservableCollection<object> Content { get; set; } = new ();
    public CarouselViewData CarouselViewData { get; set; }
}
