/*
 * Content view whose layout comes entirely from its paired XAML markup.
 */
using FENVOVEL.Elements;

namespace FENVOVEL.Controls
{
	public partial class HeaderListControl : ContentView
	{
		public HeaderListControl()
		{
			// Builds the XAML-declared children; without this call the view stays empty.
			InitializeComponent();
		}
	}
}
