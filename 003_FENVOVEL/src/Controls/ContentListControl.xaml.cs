/*
 * Shows a ContentList taken from the binding context as a vertical stack of item controls, and
 * rebuilds that stack each time the binding context changes. A converter turns the list into
 * ContentListItem objects, and each one gets its own ContentListItemControl bound to that item.
 */
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Utils.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentListControl : ContentView
    {
        private ContentList _contentList;
        private ContentItemListJsonConverter _contentJsonConverter;

        public ContentListControl ()
        {
            InitializeComponent ();
            // The converter is created once here and reused on every rebuild.
            _contentJsonConverter = new ContentItemListJsonConverter();
        }

        protected override void OnBindingContextChanged()
        {
			base.OnBindingContextChanged();
			// Any binding context that is not a ContentList becomes null here, so the layout is
			// left empty.
			_contentList = BindingContext as ContentList;
			UpdateContent();
		}

        private void UpdateContent()
        {
            // Clearing first stops controls from the previous context from remaining when the
            // context is replaced or removed.
            ContentListStackLayout.Children.Clear();
            if (_contentList == null)
            {
                return;
            }

            List<ContentListItem> items = _contentJsonConverter.ConvertContentListToIndividualItems(_contentList);

            foreach (ContentListItem item in items)
            {
                ContentListItemControl itemControl = new ContentListItemControl()
                {
                    BindingContext = item
                };

                ContentListStackLayout.Children.Add(itemControl);
            }
        }
    }
}
