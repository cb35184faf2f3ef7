/*
 * Sets the page title from a translation key when created.
 */
namespace FENVOVEL.ViewModels.Settings
{
    public class AboutOrganisationViewModel : BaseViewModel
    {
        public AboutOrganisationViewModel()
        {
            Title = Translate("AboutOrganisation_Title");
        }
    }
}
