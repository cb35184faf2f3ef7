/*
 * Loads the XAML resource dictionary that supplies the "ChooseCountryTemplate" data template for
 * the content selector.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class ChooseCountryTemplate : ResourceDictionary
	{
		public ChooseCountryTemplate()
		{
			InitializeComponent();
		}
	}
}
