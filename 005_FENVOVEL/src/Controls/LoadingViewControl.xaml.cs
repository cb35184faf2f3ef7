/*
 * A popup whose content comes from its paired XAML markup.
 */
using CommunityToolkit.Maui.Layouts;
using CommunityToolkit.Maui.Views;

namespace FENVOVEL.Controls
{
    public partial class LoadingViewControl : Popup
    {
        public LoadingViewControl()
        {
            // Builds the XAML-defined content; named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
