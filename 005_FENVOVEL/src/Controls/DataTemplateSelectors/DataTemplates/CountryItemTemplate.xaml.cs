/*
 * Code-behind for a swipeable country item: it loads the XAML first, then calls
 * HandleSwipeTreshold.
 */
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class CountryItemTemplate : SwipeBlock
	{
		public CountryItemTemplate()
		{
			InitializeComponent();

			HandleSwipeTreshold();
		}        
    }
}
