/*
 * Content view whose child views come from its paired XAML markup, loaded in the constructor.
 */
using Xamarin.Forms;

namespace FENVOVEL.Controls
{
	public partial class ContentHeaderControl : ContentView
	{
		public ContentHeaderControl()
		{
			InitializeComponent();
		}
	}
}
