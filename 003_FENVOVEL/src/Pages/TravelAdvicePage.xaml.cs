/*
 * Page code-behind whose only work is loading its XAML layout when constructed.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    [XamlFilePath("Pages/Tab_Home/TravelAdvicePage.xaml")]
    public partial class TravelAdvicePage : BasePage
    {
        public TravelAdvicePage()
        {
            // XAML-named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
