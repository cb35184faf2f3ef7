/*
 * Page code-behind whose constructor only loads its XAML-defined content.
 */
namespace FENVOVEL.Pages;
public partial class ContentBlockListPage : BasePage
{
	public ContentBlockListPage()
	{
		// Builds the XAML elements; named controls are null before this call.
		InitializeComponent();
	}
}
