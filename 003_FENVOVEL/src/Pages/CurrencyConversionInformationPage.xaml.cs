/*
 * Code-behind for a page derived from BasePage that builds its layout from compiled XAML.
 */
using FENVOVEL.Models;
using FENVOVEL.Services;
using Syncfusion.Maui.ListView;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CurrencyConversionInformationPage : BasePage
	{
		public CurrencyConversionInformationPage()
		{
			// Creates the controls declared in XAML so they exist before anything uses them.
			InitializeComponent ();
		}
	}
}
