/*
 * Declares a BasePage subclass whose constructor only loads its XAML-defined layout.
 */
namespace FENVOVEL.Pages.Tab_More.Settings;

public partial class ThemeAppPage : BasePage
{
    public ThemeAppPage()
    {
        InitializeComponent();
    }
}
