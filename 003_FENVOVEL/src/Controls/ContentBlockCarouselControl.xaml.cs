/*
 * Xamarin.Forms content view whose whole layout is declared in its paired XAML markup.
 */
using Xamarin.Forms;
using CarouselView.FormsPlugin.Abstractions;
using FENVOVEL.DataProvider;
using FENVOVEL.Commands;
using FENVOVEL.Common;
using Xamarin.Essentials;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Controls
{
    public partial class ContentBlockCarouselControl : ContentView
    {
        public ContentBlockCarouselControl()
        {
            // Builds the XAML-declared children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
