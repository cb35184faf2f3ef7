/*
 * Loads the XAML dictionary with the "ContentListItemTemplate" data template, which the selector
 * uses for ContentListItem items.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class ContentListItemTemplate : ResourceDictionary
	{
		public ContentListItemTemplate()
		{
			InitializeComponent();
		}
	}
}
