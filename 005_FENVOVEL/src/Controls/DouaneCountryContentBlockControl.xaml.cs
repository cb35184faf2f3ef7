/*
 * A .NET MAUI content view that builds its layout from the paired XAML when it is constructed.
 */
using FENVOVEL.Models.DataTemplate;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Controls
{
    public partial class DouaneCountryContentBlockControl : ContentView
    {
        public DouaneCountryContentBlockControl()
        {
            // Creates the elements declared in the XAML; named child elements can be used only
            // after this call.
            InitializeComponent();
        }

        private DouaneContentBlockData DouaneContentBlockData { get; set; }
    }
}
