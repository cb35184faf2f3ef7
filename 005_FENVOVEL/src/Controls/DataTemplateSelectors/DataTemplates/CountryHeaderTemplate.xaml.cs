/*
 * Loads the XAML dictionary behind the template for CountryHeaderAndButton items.
 */
namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

public partial class CountryHeaderTemplate : ResourceDictionary
{
	public CountryHeaderTemplate()
	{
		InitializeComponent();
	}
}
