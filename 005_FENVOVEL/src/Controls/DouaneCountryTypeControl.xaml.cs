/*
 * Code-behind for a ContentView whose layout comes entirely from its XAML.
 */
using FENVOVEL.Elements;
using FENVOVEL.Utils.Markup;

namespace FENVOVEL.Controls
{
    public partial class DouaneCountryTypeControl : ContentView
    {
        public DouaneCountryTypeControl()
        {
            InitializeComponent();
        }
    }
}
