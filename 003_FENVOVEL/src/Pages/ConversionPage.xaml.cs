/*
 * Code-behind for a page built from compiled XAML; its only work is loading that markup when
 * constructed.
 */
using FENVOVEL.Core.ViewModels.General;
using FENVOVEL.Utils.Automation;
using FENVOVEL.Utils.Markup;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]


    public partial class ConversionPage : BasePage
    {

        public ConversionPage()
        {
            // Controls declared in the XAML are created here, so they must not be touched before
            // this call.
            InitializeComponent();
        }
    }
}
