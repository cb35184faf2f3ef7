/*
 * Code-behind for a ContentView with no logic beyond loading its XAML.
 */
using FENVOVEL.Elements;

namespace FENVOVEL.Controls
{
    public partial class EmbassyMapControl : ContentView
    {
        public EmbassyMapControl()
        {
            InitializeComponent();
        }
    }
}
