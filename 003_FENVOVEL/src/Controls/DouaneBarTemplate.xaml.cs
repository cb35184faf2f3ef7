/*
 * Code-behind for a resource dictionary whose entries are declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DouaneBarTemplate : ResourceDictionary
    {
        public DouaneBarTemplate()
        {
            // Adds the XAML-declared entries to this dictionary when it is constructed.
            InitializeComponent();
        }
    }
}
