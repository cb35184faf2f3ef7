/*
 * Page whose constructor only builds its controls from the paired XAML markup.
 */
namespace FENVOVEL.Pages;

public partial class TravelAdvicePage : BasePage
{
	public TravelAdvicePage()
	{
		// Named XAML elements stay unset until this generated call runs.
		InitializeComponent();
	}
}
