/*
 * A Xamarin.Forms view whose content is defined entirely in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyCountryControl : ContentView {
        public EmptyCountryControl() : base() {
            // Loads the XAML-declared children into this view.
            InitializeComponent();
        }
    }
}
