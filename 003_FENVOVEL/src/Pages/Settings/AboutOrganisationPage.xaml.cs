using FENVOVEL.Helpers;
using FENVOVEL.Utils.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages.Settings
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AboutOrganisationPage : BasePage
    {
		public AboutOrganisationPage()
        {
            InitializeComponent();
        }
	}
}
