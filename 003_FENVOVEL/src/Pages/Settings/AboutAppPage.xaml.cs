/*
 * A settings page with no logic of its own; its content comes from compiled XAML.
 */
namespace FENVOVEL.Pages.Settings
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutAppPage : BasePage
    {
        public AboutAppPage()
        {
            // Builds the controls declared in the page's XAML markup.
            InitializeComponent();
        }
    }
}
