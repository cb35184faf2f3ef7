/*
 * Loads the XAML dictionary with the "ContentParagraphTemplate" data template, which the selector
 * uses for ContentParagraph items.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class ContentParagraphTemplate : ResourceDictionary
	{
		public ContentParagraphTemplate()
		{
			InitializeComponent();
		}
	}
}
