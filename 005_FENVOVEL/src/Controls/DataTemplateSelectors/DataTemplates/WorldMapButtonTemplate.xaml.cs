/*
 * Loads the XAML dictionary holding the template for WorldMapButton items.
 */
namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class WorldMapButtonTemplate : ResourceDictionary
	{
		public WorldMapButtonTemplate()
		{
			InitializeComponent();
		}
	}
}
