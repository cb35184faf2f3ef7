/*
 * .NET MAUI content view whose constructor only loads the layout declared in its paired XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Controls
{
    public partial class ContentBlockCarouselItem : ContentView
    {
        public ContentBlockCarouselItem()
        {
            InitializeComponent();
        }
    }
}
