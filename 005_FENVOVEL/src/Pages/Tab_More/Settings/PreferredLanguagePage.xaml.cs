// ReSharper disable InconsistentNaming

namespace FENVOVEL.Pages.Tab_More.Settings
{
    public partial class PreferredLanguagePage : BasePage
    {
        public PreferredLanguagePage()
        {
            // Builds the controls declared in this page's XAML markup; without it the page stays
            // empty.
            InitializeComponent();
        }
    }
}
