/*
 * Code-behind for a content view that only loads its XAML layout.
 */
namespace FENVOVEL.Controls;

public partial class ContentHeaderControl : ContentView
{
    public ContentHeaderControl()
    {
        InitializeComponent();
    }
}
