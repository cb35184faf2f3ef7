/*
 * Settings page whose constructor only loads its XAML-declared controls.
 */
namespace FENVOVEL.Pages.Settings
{
    public partial class SettingsPage : BasePage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }
}
