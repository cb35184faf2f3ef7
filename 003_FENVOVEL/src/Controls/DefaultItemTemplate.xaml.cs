/*
 * Code-behind for a resource dictionary filled from its paired XAML at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultItemTemplate : ResourceDictionary
    {
        public DefaultItemTemplate()
        {
            // Loads the XAML-declared resources into this instance; skipping it leaves the
            // dictionary empty.
            InitializeComponent();
        }
    }
}
