/*
 * Declares a page derived from BasePage whose constructor only runs InitializeComponent.
 */
namespace FENVOVEL.Pages.Settings;

public partial class AboutAppPage : BasePage
{
	public AboutAppPage()
	{
		InitializeComponent();
	}
}
