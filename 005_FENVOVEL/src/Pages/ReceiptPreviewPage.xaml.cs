/*
 * Page derived from BasePage whose constructor only loads the layout declared in its XAML.
 */
namespace FENVOVEL.Pages;

public partial class ReceiptPreviewPage : BasePage
{
	public ReceiptPreviewPage()
	{
		InitializeComponent();
	}
}
