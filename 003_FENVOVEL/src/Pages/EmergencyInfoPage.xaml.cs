/*
 * Builds a Xamarin.Forms page, derived from BasePage, from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyInfoPage : BasePage
    {
        public EmergencyInfoPage()
        {
            // Creates the controls declared in XAML; named elements are null until this runs.
            InitializeComponent();
        }

    }
}
