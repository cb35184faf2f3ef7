/*
 * Startup page code-behind whose XAML is compiled at build time, not parsed at runtime.
 */
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartupPage
    {
        public StartupPage()
        {
            InitializeComponent();
        }
    }
}
