/*
 * Code-behind for a list item view that builds its XAML layout; its binding-context override only
 * calls the base.
 */
namespace FENVOVEL.Controls;

public partial class ContentListItemControl : ContentView
{
	public ContentListItemControl()
	{
		InitializeComponent();
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
	}
}
