/*
 * Partial control class whose constructor only loads the layout declared in its XAML file.
 */
using CarouselView.FormsPlugin.Abstractions;
using FENVOVEL.Elements;
using FENVOVEL.ViewModels.Base;
using Xamarin.Forms;

namespace FENVOVEL.Controls
{
    public partial class ChooseCountryButtonControl
    {
        public ChooseCountryButtonControl()
        {
            // Named XAML elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
