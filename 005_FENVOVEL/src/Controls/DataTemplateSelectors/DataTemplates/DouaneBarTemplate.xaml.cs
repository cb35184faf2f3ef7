/*
 * Loads the XAML dictionary with the "DouaneBarTemplate" data template, which the selector uses
 * for DouaneBar items.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class DouaneBarTemplate : ResourceDictionary
	{
		public DouaneBarTemplate()
		{
			InitializeComponent();
		}
	}

	
}
