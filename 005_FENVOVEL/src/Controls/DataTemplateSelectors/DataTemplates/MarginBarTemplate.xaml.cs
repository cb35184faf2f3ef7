/*
 * Loads the XAML dictionary with the "MarginBarTemplate" data template, which the selector uses
 * for MarginBar items.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class MarginBarTemplate : ResourceDictionary
	{
		public MarginBarTemplate()
		{
			InitializeComponent();
		}
	}
}
