/*
 * Page derived from BasePage whose constructor only builds the layout declared in its XAML half.
 */
using FENVOVEL.Controls;
using FENVOVEL.Models.Enums;
using FENVOVEL.Utils.Markup;
using Xamarin.Forms;

namespace FENVOVEL.Pages.Tab_More.Settings
{
    public partial class ThemeAppPage : BasePage
    {
        public ThemeAppPage()
        {
            InitializeComponent();
        }
    }
}
