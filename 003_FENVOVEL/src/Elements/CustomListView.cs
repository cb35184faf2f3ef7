using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace FENVOVEL.Elements
{
    public class CustomListView : SfListView
    {
        public CustomListView()
        {
            // Caching strategy is chosen once at construction: Android creates new templates,
            // every other platform recycles them.
            ListViewCachingStrategy = Device.RuntimePlatform == Device.Android
                ? ListViewCachingStrategy.CreateNewTemplate
                : ListViewCachingStrategy.RecycleTemplate;
        }
    }
}
