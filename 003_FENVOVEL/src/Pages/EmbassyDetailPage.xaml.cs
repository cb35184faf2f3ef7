/*
 * Code-behind for a XAML page compiled at build time; constructing it only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmbassyDetailPage : BasePage
    {
        public EmbassyDetailPage()
        {
            InitializeComponent();
        }
    }
}
