/*
 * Builds a settings page whose content comes from its XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace FENVOVEL.Pages.Settings
{
	public partial class OpenSourcePage : BasePage
	{
		public OpenSourcePage ()
		{
			// Must run before any XAML-named element is used.
			InitializeComponent ();
		}
	}
}
