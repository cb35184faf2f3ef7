/*
 * Rebuilds a stacked list of item controls each time the binding context changes. A ContentList
 * context is split into individual items by the converter, and each item becomes the binding
 * context of a new ContentListItemControl.
 */
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Utils.Json;

// ReSharper disable AccessToStaticMemberViaDerivedType
namespace FENVOVEL.Controls;

public partial class ContentListControl : ContentView
{
    public ContentListControl()
    {
        InitializeComponent();
        _contentJsonConverter = new ContentItemListJsonConverter();
    }


    private ContentList _contentList;
    private ContentItemListJsonConverter _contentJsonConverter;

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        _contentList = BindingContext as ContentList;

        UpdateContent();
    }

    private void UpdateContent()
    {
        // Clearing first means a null or non-ContentList context leaves the list empty instead of
        // showing stale items.
        ContentListStackLayout.Children.Clear();

        if (_contentList == null)
        {
            return;
        }

        var items = _contentJsonConverter.ConvertContentListToIndividualItems(_contentList);

        foreach (var item in items)
        {
            var itemControl = new ContentListItemControl
            {
                BindingContext = item
            };

            ContentListStackLayout.Children.Add(itemControl);
        }
    }
}
