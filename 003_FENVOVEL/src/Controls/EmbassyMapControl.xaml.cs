/*
 * Code-behind for a XAML-defined content view, whose constructor only loads that markup.
 */
using FENVOVEL.Elements;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using static FENVOVEL.Elements.CustomMap;

namespace FENVOVEL.Controls
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class EmbassyMapControl : ContentView
    {
        public EmbassyMapControl()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
