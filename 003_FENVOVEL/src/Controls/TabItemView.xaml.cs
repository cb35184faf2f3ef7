/*
 * Code-behind for the TabItemView layout; its constructor only loads the compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabItemView
    {
        public TabItemView()
        {
            InitializeComponent();
        }
    }
}
