/*
 * SfListView subclass that picks its item template caching strategy from the runtime platform when
 * it is constructed.
 */
using Syncfusion.Maui.ListView;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements
{
    public class CustomListView : SfListView
    {
        public CustomListView()
        {
            // On Android a new template is created for each item; on every other platform
            // templates are recycled.
            ListViewCachingStrategy = Device.RuntimePlatform == Device.Android
                ? Syncfusion.Maui.ListView.ListViewCachingStrategy.CreateNewTemplate
                : Syncfusion.Maui.ListView.ListViewCachingStrategy.RecycleTemplate;
        }
    }
}
