/*
 * A Xamarin.Forms page deriving from BasePage, with its layout compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericInformationPage : BasePage
    {
        public GenericInformationPage()
        {
            // Builds the XAML-declared elements, so named elements are null until this runs.
            InitializeComponent();
        }
    }
}
