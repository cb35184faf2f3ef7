/*
 * Loads the XAML dictionary with the "ContentSubHeaderTemplate" data template, which the selector
 * uses for ContentSubHeader items.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class ContentSubHeaderTemplate : ResourceDictionary
	{
		public ContentSubHeaderTemplate()
		{
			InitializeComponent();
		}
	}
}
