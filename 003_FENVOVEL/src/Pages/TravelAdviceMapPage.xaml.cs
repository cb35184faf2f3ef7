/*
 * Code-behind for a XAML page whose constructor only loads its compiled markup.
 */
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelAdviceMapPage : BasePage
    {
        public TravelAdviceMapPage()
        {
            // Builds the controls declared in the XAML; without it the page shows nothing.
            InitializeComponent();
        }
    }
}
