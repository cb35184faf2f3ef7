/*
 * Prepares the customs advice page for a country. Prepare stores the country, sets the translated
 * title and the analytics page name, creates the share command and builds one
 * DouaneAdviceContentViewModel for the page's content list. ShareAsync later reads the stored
 * country and the title, so it depends on Prepare having run first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data;
using FENVOVEL.ViewModels;
using Xamarin.Essentials;

namespace FENVOVEL.ViewModels
{
    public class DouaneAdviceViewModel : BaseViewModel<Country>
    {
        private ICommand _shareCommand;
        private List<DouaneAdviceContentViewModel> _contentItems;
        private Country _country;

        public ICommand ShareCommand
        {
            get => _shareCommand;
            private set
            {
                // Skipping equal values avoids raising a property change when the same command is
                // assigned again.
                if (Equals(_shareCommand, value)) return;

                _shareCommand = value;
                OnPropertyChanged();
            }
        }

        public List<DouaneAdviceContentViewModel> ContentItems
        {
            get => _contentItems;
            private set
            {
                if (Equals(ContentItems, value)) return;

                _contentItems = value;
                OnPropertyChanged();
            }
        }

        public override void Prepare(Country parameters)
        {
            base.Prepare();
            // Stored before the child view model is built and before sharing, since both of them
            // read it.
            _country = parameters;
            Title = Translate("CountryDetail_Douane");
            AnalyticsPageName = $"WSA02";
            ShareCommand = new AsyncCommand(ShareAsync);

            ContentItems = new List<DouaneAdviceContentViewModel>
            {
                new DouaneAdviceContentViewModel(TranslationService, NavigationService, _country)
            };
        }

        private async Task ShareAsync()
        {
            ShareTextRequest request = new ShareTextRequest
            {
                Uri = _country.TravelAdviceCanonicalUrl,
                Title = Title
            };
            await Share.RequestAsync(request);
        }
    }
}
