using FENVOVEL.Elements;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationServiceControl : ContentView
    {
        /// <summary>
        /// Bindings resolve against the inherited BindingContext; this control defines no
        /// properties.
        /// </summary>
        public InformationServiceControl()
        {
            InitializeComponent();
        }
    }
}
