/*
 * Loads the XAML dictionary holding the "ContentHeaderTemplate" data template that MyStyles then
 * fetches by key.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class ContentHeaderTemplate : ResourceDictionary
	{
		public ContentHeaderTemplate()
		{
			InitializeComponent();
		}
	}
}
