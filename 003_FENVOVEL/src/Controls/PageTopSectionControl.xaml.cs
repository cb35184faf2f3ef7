/*
 * Code-behind for a reusable Xamarin.Forms view whose content is declared in XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTopSectionControl : ContentView
    {
        public PageTopSectionControl()
        {
            // Loads the XAML-declared child elements; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
