/*
 * Loads the XAML dictionary holding the template for DefaultItem entries.
 */
namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

public partial class DefaultItemTemplate : ResourceDictionary
{
	public DefaultItemTemplate()
	{
		InitializeComponent();
	}
}
