/*
 * Loads the XAML dictionary holding the template that the selector picks for EmbassyItem entries.
 */
using Microsoft.Extensions.Logging;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class EmbassyItemTemplate : ResourceDictionary
	{
		public EmbassyItemTemplate()
		{
			InitializeComponent();
		}
	}
}
