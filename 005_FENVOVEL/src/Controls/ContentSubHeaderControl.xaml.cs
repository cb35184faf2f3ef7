/*
 * Code-behind for a content view that only loads its XAML layout.
 */
namespace FENVOVEL.Controls;

public partial class ContentSubHeaderControl : ContentView
{
	public ContentSubHeaderControl()
	{
		InitializeComponent();
	}
}
