/*
 * Code-behind for a carousel content-block detail page that clears all toolbar items on arrival
 * when its detail view model reports the block as not shareable.
 */
using FENVOVEL.ViewModels;

namespace FENVOVEL.Pages;

public partial class CarouselContentBlockDetailPage
{
    public CarouselContentBlockDetailPage()
    {
        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        // A null or differently typed binding context fails this pattern, leaving the toolbar
        // unchanged.
        if (BindingContext is ContentBlockDetailViewModel { IsShareable: false } )
        {
            ToolbarItems.Clear();
        }
    }

    protected override void OnNavigatedFrom(NavigatedFromEventArgs args)
    {
        base.OnNavigatedFrom(args);
    }
}
