using FENVOVEL.Models;
using FENVOVEL.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CurrencyConversionInformationPage : BasePage
	{
		public CurrencyConversionInformationPage()
		{
			InitializeComponent ();
		}
	}
}
