/*
 * Partial page class whose constructor only loads its XAML-declared user interface.
 */
namespace FENVOVEL.Pages;
public partial class EmbassyListPage
{
	/// <summary>
	/// InitializeComponent builds the controls declared in the page's markup.
	/// </summary>
	public EmbassyListPage() => InitializeComponent();
}
