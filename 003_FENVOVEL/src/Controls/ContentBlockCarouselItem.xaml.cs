using Xamarin.Forms;
using CarouselView.FormsPlugin.Abstractions;
using FENVOVEL.DataProvider;
using FENVOVEL.Commands;
using FENVOVEL.Common;
using Xamarin.Essentials;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Controls
{
    public partial class ContentBlockCarouselItem : ContentView
    {
        /// <summary>
        /// Taps send the BindingContext itself to NavigateToCommand; Title also serves as the
        /// accessible name.
        /// </summary>
        public ContentBlockCarouselItem()
        {
            InitializeComponent();
        }
    }
}
