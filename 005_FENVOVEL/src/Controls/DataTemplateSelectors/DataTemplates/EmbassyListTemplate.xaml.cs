/*
 * Loads the XAML dictionary holding the "EmbassyListTemplate" data template; the Map and Pin
 * aliases refer to the MAUI Maps types.
 */
using Microsoft.Extensions.Logging;
using Map = Microsoft.Maui.Controls.Maps.Map;
using Pin = Microsoft.Maui.Controls.Maps.Pin;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class EmbassyListTemplate : ResourceDictionary
	{
		public EmbassyListTemplate()
		{
			InitializeComponent();
		}
	}
}
