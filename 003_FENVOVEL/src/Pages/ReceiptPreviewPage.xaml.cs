/*
 * XAML page derived from BasePage whose constructor only builds its compiled markup.
 */
namespace FENVOVEL.Pages
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
	using Xamarin.Essentials;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReceiptPreviewPage : BasePage
	{
		public ReceiptPreviewPage ()
		{
			InitializeComponent ();
		}
	}

}
