/*
 * Code-behind for a MAUI page deriving from BasePage; its constructor only builds the XAML-defined
 * layout.
 */
using Syncfusion.Maui.ListView;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversionUnitSelectionPage : BasePage
    {
        public ConversionUnitSelectionPage()
        {
            // Builds the controls declared in the page's XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
