/*
 * Backs the travel advice page for one country. Prepare stores the country, sets the title and
 * analytics name, and creates the share command. It also builds a list holding exactly one
 * TravelAdviceContentViewModel, which renders the advice HTML. Sharing sends the country's
 * canonical travel advice URL with the page title through the MAUI share sheet.
 */
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;

namespace FENVOVEL.ViewModels
{
    public class TravelAdviceViewModel : BaseViewModel<Country>
    {
        private Country _country;

        private ICommand shareCommand;
        public ICommand ShareCommand
        {
            get => shareCommand;
            private set
            {
                if (Equals(shareCommand, value))
                {
                    return;
                }

                shareCommand = value;
                OnPropertyChanged();
            }
        }

        private List<TravelAdviceContentViewModel> contentItems;
        public List<TravelAdviceContentViewModel> ContentItems
        {
            get => contentItems;
            private set
            {
                if (Equals(ContentItems, value))
                {
                    return;
                }

                contentItems = value;
                OnPropertyChanged();
            }
        }

        public override void Prepare(Country parameters)
        {
            base.Prepare();
            _country = parameters;
            Title = Translate("TravelAdvice_Title");
            AnalyticsPageName = $"WSA04 {_country.Name}";
            ShareCommand = new AsyncCommand(ShareAsync);
            // The list holds a single content view model built from the same country and this
            // page's translation and navigation services.
            ContentItems = new List<TravelAdviceContentViewModel>
            {
                new TravelAdviceContentViewModel(TranslationService, NavigationService, _country)
            };
        }

        private async Task ShareAsync()
        {
            // Shares the canonical URL, using the translated page title as the share title.
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = _country.TravelAdviceCanonicalUrl,
                Title = Title
            });
        }
    }
}
