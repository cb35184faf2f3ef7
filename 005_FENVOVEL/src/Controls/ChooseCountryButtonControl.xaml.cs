/*
 * Code-behind for a XAML content view; its constructor only loads the layout defined in markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Controls
{
    public partial class ChooseCountryButtonControl : ContentView
    {
        public ChooseCountryButtonControl()
        {
            InitializeComponent();
        }
    }
}
