/*
 * Code-behind for a XAML page derived from BasePage; its constructor builds the interface from the
 * linked markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FENVOVEL.Services;
using FENVOVEL.I18n;
using BraroNix;
using Syncfusion.ListView.XForms;

namespace FENVOVEL.Pages
{
	[XamlFilePath("Pages/ContentBlockListPage.xaml")]
	public partial class ContentBlockListPage : BasePage
	{
		public ContentBlockListPage()
		{
			// Named XAML elements are null until this call returns.
			InitializeComponent();
		}
	}
}
