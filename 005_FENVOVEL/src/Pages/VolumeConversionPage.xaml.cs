/*
 * Page code-behind whose only work is loading its markup-defined interface.
 */
namespace FENVOVEL.Pages;

public partial class VolumeConversionPage : BasePage
{
    public VolumeConversionPage()
    {
        // Without this call, the controls declared in XAML are never created.
        InitializeComponent();
    }
}
