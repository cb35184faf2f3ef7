/*
 * Loads the XAML dictionary with the "CountryEmptyTemplate" data template, which the selector uses
 * for CountryEmpty items.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class CountryEmptyTemplate : ResourceDictionary
	{
		public CountryEmptyTemplate()
		{
			InitializeComponent();
		}
	}
}
