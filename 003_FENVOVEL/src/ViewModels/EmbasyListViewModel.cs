/*
 * Prepares the list page of embassies for one country. Prepare copies the passed embassies into
 * ContentViews and puts a map entry at the front when any embassy has a Position. It also gives
 * every embassy the shared command that opens its detail page with the country summary. MapHidden
 * is derived separately, from whether any embassy has both latitude and longitude. Page analytics
 * and detail navigation read the country summary kept by Prepare, so Prepare must run before
 * either.
 */
using BraroNix.Extensions;
using BraroNix.Forms.Command;
using FENVOVEL.Constants;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;

namespace FENVOVEL.ViewModels
{
    /// <summary>
    /// Embassies must not be null, because Prepare enumerates it several times.
    /// </summary>
    public class EmbassyListViewModelParameters
    {
        public CountrySummary CountrySummary { get; set; }
        public IList<Embassy> Embassies { get; set; }
    }

    public class EmbassyListViewModel : BaseViewModel<EmbassyListViewModelParameters>
    {
        #region Properties
        public ICommand ShareCommand
        {
            get => _shareCommand;
            private set
            {
                if (Equals(_shareCommand, value))
                    return;

                _shareCommand = value;
                OnPropertyChanged();
            }
        }
        private ICommand _shareCommand;

        public ICommand NavigateToCommand
        {
            get => _navigateToCommand;
            private set
            {
                if (Equals(_navigateToCommand, value))
                    return;

                _navigateToCommand = value;
                OnPropertyChanged();
            }
        }
        private ICommand _navigateToCommand;

        public IList<object> ContentViews
        {
            get => _contentViews;
            private set
            {
                if (Equals(ContentViews, value))
                    return;

                _contentViews = value;
                OnPropertyChanged();
            }
        }
        private IList<object> _contentViews;

        public bool MapHidden
        {
            get => _mapHidden;
            private set
            {
                if (_mapHidden == value)
                    return;

                _mapHidden = value;
                OnPropertyChanged();
            }
        }
        private bool _mapHidden;

        public string ShareText 
        {
            get => _shareText;
            set 
            {
                if (string.Equals(_shareText, value, StringComparison.Ordinal))
                    return;

                _shareText = value;
                OnPropertyChanged();
            }
        }
        private string _shareText = default;

        /// <summary>
        /// Private property over _countrySummaryCached, set once in Prepare.
        /// </summary>
        private CountrySummary _countrySummary
        {
            get => _countrySummaryCached;
            set
            {
                if (Equals(_countrySummaryCached, value))
                    return;

                _countrySummaryCached = value;
                OnPropertyChanged();
            }
        }
        private CountrySummary _countrySummaryCached;
        #endregion

        #region Methods
        public override void Prepare(EmbassyListViewModelParameters parameters)
        {
            base.Prepare();

            Title = Translate("EmbassyListViewModel_Title");
            // Three slots, filled in TrackViewCreatedEvent with the country name, a translated
            // label and the page title.
            AnalyticsPageName = "WSA05 {0} {1} {2}";

            _countrySummary = parameters.CountrySummary;
            // A new list, so inserting the map entry below leaves the caller's Embassies list
            // unchanged.
            ContentViews = new List<object>(parameters.Embassies);
            ShareText = Translate("EmbassyListViewModel_Share_Accessibility");

            ShareCommand = new AsyncCommand(ShareAsync);
            // The command must exist before SetNavigateToCommand copies it onto each embassy; in
            // the other order every embassy would get null.
            NavigateToCommand = new AsyncCommand<Embassy>(OpenEmbassyDetailPageCommand);
            SetNavigateToCommand(parameters.Embassies);

            EmbassyMapData embassyMapData = new EmbassyMapData
            {
                Embassies = new List<Embassy>(parameters.Embassies.Where(x => x.Position != null))
            };

            // Four embassies, two with a Position, give five items with the map data first; with
            // none, only the four embassies remain.
            if (embassyMapData.Embassies.Any())
                ContentViews.Insert(0, embassyMapData);

            // Tests Latitude and Longitude rather than Position, so this can differ from whether
            // map data was inserted above.
            MapHidden = !CheckForEmbassyCoordinates(parameters);
        }

        protected override void TrackViewCreatedEvent()
        {
            // Needs _countrySummary from Prepare; a null CountrySummary parameter makes this
            // throw.
            var eventsString = string.Format(AnalyticsPageName, _countrySummary.Name, Translate("CountryDetail_BZ"), Title);
            AnalyticsService.TrackPage(eventsString);
        }

        private void SetNavigateToCommand(IList<Embassy> embassies)
        {
            foreach (Embassy embassy in embassies)
            {
                // Every embassy shares one command instance, which receives the tapped embassy as
                // its parameter.
                embassy.NavigationCommand = NavigateToCommand;
            }
        }

        private bool CheckForEmbassyCoordinates(EmbassyListViewModelParameters input)
        {
            // True when at least one embassy has both coordinates; an empty list gives false,
            // which hides the map.
            return input.Embassies.Any(e => e.Latitude != null && e.Longitude != null);
        }

        private async Task OpenEmbassyDetailPageCommand(Embassy embassy)
        {
            // Sends the country along with the chosen embassy to the detail page.
            EmbassyDetailViewModelParameters embassyDetailViewModelParameters = new EmbassyDetailViewModelParameters 
            {
                Embassy = embassy,
                CountrySummary = _countrySummary
            };
            await NavigationService.NavigateAsync<EmbassyDetailViewModel, EmbassyDetailViewModelParameters>(embassyDetailViewModelParameters);
        }

        private async Task ShareAsync()
        {
            // Shares the page title as both the request title and the shared text.
            await Share.RequestAsync(new ShareTextRequest
            {
                Title = Title,
                Text = Title
            });
        }
        #endregion
    }
}
