/*
 * Backs a build-time-compiled XAML page whose constructor only loads its markup-defined controls.
 */
using Microsoft.Maui.Controls.Xaml;
using FENVOVEL.Pages;
namespace FENVOVEL.Pages;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EmergencyInfoPage
{
    public EmergencyInfoPage()
    {
        InitializeComponent();
    }
}
