/*
 * Shows a cached map image and, if loading fails or ends on the error placeholder, marks the bound
 * map data unavailable by swapping in the unavailable subtitle and disabling its button.
 */
using FFImageLoading.Maui.CachedImageEvents;
using FENVOVEL.Models.DataTemplate;

namespace FENVOVEL.Controls;

public partial class MapImageControl : ContentView
{
	public MapImageControl()
    {
        InitializeComponent();
    }

    private void CachedImage_Error(object sender, FFImageLoading.Maui.CachedImageEvents.ErrorEventArgs e)
    {
        DisableMapImageControl();
    }

    private void CachedImage_Finish(object sender, FinishEventArgs e)
    {
        var image = sender as FFImageLoading.Maui.CachedImage;
        var imageSource = image?.Source;

        // A load can finish while showing the error placeholder without raising Error, so that
        // case is caught here.
        if (imageSource != null && imageSource.Equals(image.ErrorPlaceholder))
        {
            DisableMapImageControl();
        }
    }

    private void DisableMapImageControl()
    {
        // Expects the BindingContext to be a MapImageData.
        MapImageData mapImageData = BindingContext as MapImageData;
        mapImageData.SubTitle = mapImageData.ButtonTextUnavailable;
        mapImageData.IsButtonEnabled = false;
    }
}
