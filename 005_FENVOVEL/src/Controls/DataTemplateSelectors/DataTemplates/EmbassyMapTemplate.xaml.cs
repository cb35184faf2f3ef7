/*
 * Loads the XAML dictionary holding the template for EmbassyMap items.
 */
namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

public partial class EmbassyMapTemplate : ResourceDictionary
{
	public EmbassyMapTemplate()
	{
		InitializeComponent();
	}
}
