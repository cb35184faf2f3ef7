/*
 * XAML code-behind for a page derived from BasePage; it adds no logic.
 */
namespace FENVOVEL.Pages
{
        public partial class EmbassyListPage : BasePage
    {

        public EmbassyListPage()
        {
            // Loads the controls declared in the page's XAML.
            InitializeComponent();
         


        }

    }
   
}
