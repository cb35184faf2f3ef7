/*
 * XAML code-behind for a page derived from BasePage; it adds no logic.
 */
namespace FENVOVEL.Pages
{
        public partial class HomePage : BasePage
    {
        public HomePage()
        {
            // Builds the controls from the XAML before any later access to them.
            InitializeComponent();
       

           

        }
    }
}
