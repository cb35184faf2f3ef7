/*
 * Code-behind for a BasePage subclass whose content comes entirely from its paired XAML.
 */
using FENVOVEL.Controls;
using FENVOVEL.Effects.Accessibility;
using FENVOVEL.Utils;
using FENVOVEL.Models.Enums;
using Xamarin.Forms;

namespace FENVOVEL.Pages.Tab_More.Settings
{
    public partial class PreferredLanguagePage : BasePage
    {
        public PreferredLanguagePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
