/*
 * Backs a XAML-defined resource dictionary, loading its markup when constructed.
 */
namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

public partial class CountryDetailsBlockTemplate : ResourceDictionary
{
	public CountryDetailsBlockTemplate()
	{
		// Without this call the dictionary's XAML-declared resources are never loaded.
		InitializeComponent();
	}
}
