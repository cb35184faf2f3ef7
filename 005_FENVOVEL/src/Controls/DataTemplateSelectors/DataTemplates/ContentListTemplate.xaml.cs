/*
 * Loads the XAML dictionary with the "ContentListTemplate" data template, which the selector uses
 * for ContentList items.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class ContentListTemplate : ResourceDictionary
	{
		public ContentListTemplate()
		{
			InitializeComponent();
		}
	}
}
