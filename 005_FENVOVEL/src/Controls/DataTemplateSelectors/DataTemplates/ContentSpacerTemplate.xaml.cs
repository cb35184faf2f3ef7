/*
 * Loads the XAML dictionary with the "ContentSpacerTemplate" data template, which the selector
 * uses for ContentSpacer items.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class ContentSpacerTemplate : ResourceDictionary
	{
		public ContentSpacerTemplate()
		{
			InitializeComponent();
		}
	}
}
