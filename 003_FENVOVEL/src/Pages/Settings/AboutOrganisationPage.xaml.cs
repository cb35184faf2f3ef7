/*
 * Code-behind for a settings page that builds its layout from compiled XAML.
 */
using FENVOVEL.Utils.Markup;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Pages.Settings
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AboutOrganisationPage : BasePage
    {
		public AboutOrganisationPage()
        {
            // Creates the controls declared in the page markup.
            InitializeComponent();
        }
	}
}
