/*
 * A news item view whose layout comes entirely from its markup.
 */
namespace FENVOVEL.Controls;

public partial class NewsItemControl : ContentView
{
	public NewsItemControl()
	{
		InitializeComponent();
	}
}
