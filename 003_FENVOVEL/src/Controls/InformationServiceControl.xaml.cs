/*
 * A content view, with XAML compiled at build time, whose constructor only loads its markup
 * layout.
 */
using FENVOVEL.Elements;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationServiceControl : ContentView
    {
        public InformationServiceControl()
        {
            // Builds the child elements declared in the paired XAML, so that they exist before
            // use.
            InitializeComponent();
        }
    }
}
