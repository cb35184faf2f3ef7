/*
 * Loads the XAML dictionary holding the template for MapImage items.
 */
namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

public partial class MapImageTemplate : ResourceDictionary
{
	public MapImageTemplate()
	{
		InitializeComponent();
	}
}
