/*
 * View model for a country's customs advice page. Prepare must run before use: it stores the
 * country, sets the translated title and analytics page name, creates the share command and fills
 * ContentItems with a single content view model for that country. Sharing sends the country's
 * canonical travel advice URL with the page title to the platform share sheet.
 */
using FENVOVEL.Models.Data;
using BraroNix.Forms.Command;
using System.Windows.Input;

namespace FENVOVEL.ViewModels;

public class DouaneAdviceViewModel : BaseViewModel<Country>
{
    private ICommand _shareCommand;
    private List<DouaneAdviceContentViewModel> _contentItems;

    private Country _country;

    public ICommand ShareCommand
    {
        get => _shareCommand;
        // Each setter raises PropertyChanged so bound views pick up the new value.
        private set
        {
            _shareCommand = value;
            OnPropertyChanged(nameof(ShareCommand));
        }
    }

    public List<DouaneAdviceContentViewModel> ContentItems
    {
        get => _contentItems;
        private set
        {
            _contentItems = value;
            OnPropertyChanged(nameof(ContentItems));
        }
    }

    public override void Prepare(Country parameters)
    {
        base.Prepare();
        _country = parameters;

        Title = Translate("CountryDetail_Douane");
        AnalyticsPageName = string.Format("WSA02", _country.Name);
        ShareCommand = new AsyncCommand(ShareAsync);

        // The list always holds exactly one entry built from the stored country and the base
        // class's services.
        ContentItems = new List<DouaneAdviceContentViewModel>
        {
             new DouaneAdviceContentViewModel(TranslationService, NavigationService, _country)
        };
    }

    async Task ShareAsync()
    {
        // Reads _country and Title set in Prepare, so the command only works after Prepare has
        // run.
        await global::Microsoft.Maui.ApplicationModel.DataTransfer.Share.RequestAsync(new ShareTextRequest()
        {
            Uri = _country.TravelAdviceCanonicalUrl,
            Title = Title,
        });
    }
}
