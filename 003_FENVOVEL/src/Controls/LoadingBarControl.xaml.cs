/*
 * Code-behind for a XAML-compiled content view whose constructor only builds the layout declared
 * in its XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingBarControl : ContentView
    {
        public LoadingBarControl()
        {
            InitializeComponent();
        }
    }
}
