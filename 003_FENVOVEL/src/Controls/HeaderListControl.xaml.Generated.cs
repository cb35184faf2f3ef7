/*
 * A Xamarin.Forms content view whose constructor builds its layout from XAML through
 * InitializeComponent.
 */
using Xamarin.Forms;

namespace FENVOVEL.Controls {
	public partial class HeaderListControl : ContentView {

		public HeaderListControl ()
		{
			InitializeComponent ();
		}
	}
}
