/*
 * Content view whose class only loads its compiled XAML layout when constructed.
 */
namespace FENVOVEL.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PageTopSectionControl : ContentView
{
    public PageTopSectionControl()
    {
        InitializeComponent();
    }   
}
