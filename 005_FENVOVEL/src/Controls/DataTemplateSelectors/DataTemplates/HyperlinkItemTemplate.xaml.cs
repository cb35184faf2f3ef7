/*
 * Loads the XAML dictionary with the "HyperlinkItemTemplate" data template, which the selector
 * uses for HyperlinkItem entries.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class HyperlinkItemTemplate : ResourceDictionary
	{
		public HyperlinkItemTemplate()
		{
			InitializeComponent();
		}
	}
}
