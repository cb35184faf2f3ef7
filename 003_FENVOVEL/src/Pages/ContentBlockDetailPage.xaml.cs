/*
 * Xamarin.Forms page whose layout comes entirely from its XAML, which is compiled at build time.
 */
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentBlockDetailPage : BasePage
    {
        public ContentBlockDetailPage()
        {
            // Creates the controls declared in the XAML; nothing else is set up here.
            InitializeComponent();
        }
    }
}
