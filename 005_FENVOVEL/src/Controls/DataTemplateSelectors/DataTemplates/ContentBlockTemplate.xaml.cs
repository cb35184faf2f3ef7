/*
 * Code-behind for the content block view; the constructor builds its element tree from XAML.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class ContentBlockTemplate : ContentView
	{
		public ContentBlockTemplate()
		{
			InitializeComponent();
		}
	}
}
