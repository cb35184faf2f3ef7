/*
 * Displays a Popup model through this view's compiled XAML markup.
 */
using FENVOVEL.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupContentView : ContentView
    {
        public PopupContentView(Popup popup)
        {
            InitializeComponent();
            // Bindings declared in the XAML without their own source resolve against this popup.
            this.BindingContext = popup;
        }
    }
}
