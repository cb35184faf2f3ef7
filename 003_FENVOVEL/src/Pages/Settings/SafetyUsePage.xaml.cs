/*
 * Page whose constructor only builds its XAML-declared content through InitializeComponent.
 */
using Syncfusion.Maui.ListView;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Pages.Settings
{
    public partial class SafetyUsePage : BasePage
    {
        public SafetyUsePage()
        {
            InitializeComponent();
        }
    }
}
