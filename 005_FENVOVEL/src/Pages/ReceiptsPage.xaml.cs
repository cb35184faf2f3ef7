/*
 * Page derived from BasePage whose constructor only builds the controls defined in its XAML.
 */
namespace FENVOVEL.Pages;

public partial class ReceiptsPage : BasePage
{
	public ReceiptsPage()
	{
		InitializeComponent();
	}
}
