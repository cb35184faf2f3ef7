/*
 * While the page is the current navigation target, it listens for main display changes, such as
 * rotation or resolution, and calls TriggerClearZoomLevel on worldMapWebView for each one.
 */
using FENVOVEL.Services;
using FENVOVEL.Utils;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Pages;

public partial class WorldMapPage : BasePage
{
	public WorldMapPage()
	{
		InitializeComponent();
	}

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        DeviceDisplay.Current.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
    }

    protected override void OnNavigatedFrom(NavigatedFromEventArgs args)
    {
        base.OnNavigatedFrom(args);
        // Unsubscribing on leave stops the static display event from holding this page and calling
        // it after navigation away.
        DeviceDisplay.Current.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
    }

    private void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Passes this page as sender and null event args.
        worldMapWebView.TriggerClearZoomLevel(this, null);
    }
}
