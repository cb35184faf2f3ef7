/*
 * Code-behind for the country details block view; the constructor builds its element tree from
 * XAML.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class CountryDetailsBlockTemplate : ContentView
	{
		public CountryDetailsBlockTemplate()
		{
			InitializeComponent();
		}
	}
}
