/*
 * Declares a partial page class based on BasePage whose constructor sets up its components.
 */
namespace FENVOVEL.Pages
{
    public partial class MorePage : BasePage
    {
        public MorePage()
        {
            // Builds the page's declared controls so they exist once construction finishes.
            InitializeComponent();
        }
    }
}
