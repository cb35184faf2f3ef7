/*
 * Code-behind for a map image view that marks its bound MapImageData as unavailable when the
 * cached image errors or ends up showing its error placeholder, by setting the subtitle to the
 * unavailable text and disabling the button.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Forms.CachedImageEvents;
using FENVOVEL.Models.DataTemplate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapImageControl : ContentView
    {
        public MapImageControl()
        {
            InitializeComponent();
        }

        void CachedImage_Error(object sender, ErrorEventArgs e)
        {
            DisableMapImageControl();
        }

        void CachedImage_Finish(object sender, FinishEventArgs e)
        {
            // A finished load whose Source equals the ErrorPlaceholder is treated as a failure
            // too.
            if (sender is CachedImage cachedImage && cachedImage.Source != null && cachedImage.Source.Equals(cachedImage.ErrorPlaceholder))
            {
                DisableMapImageControl();
            }
        }

        void DisableMapImageControl()
        {
            // BindingContext must be a MapImageData: any other type throws InvalidCastException,
            // and null throws NullReferenceException on the first property access.
            var bindingContext = ((MapImageData)BindingContext);
            (((MapImageData)BindingContext)).SubTitle = bindingContext.ButtonTextUnavailable;
            (((MapImageData)BindingContext)).IsButtonEnabled = false;
        }
    }
}
