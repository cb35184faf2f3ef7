/*
 * Drives the embassy detail page. Prepare takes the embassy and its country summary, sets the
 * title, the analytics template and the share command, then fills the map, agency and consular
 * content through the mapping methods. The HTML sections are exposed as strings rebuilt from the
 * shared builders, while the hyperlink lists are bound directly. Analytics and sharing read the
 * state that Prepare stored, so Prepare must run first.
 */
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;

namespace FENVOVEL.ViewModels
{
    public partial class EmbassyDetailViewModel : BaseViewModel<EmbassyDetailViewModelParameters>
    {
        /// <summary>
        /// These lists and builders start empty, and only the mapping methods append to them.
        /// </summary>
        private IList<object> _contentAgency = new List<object>();
        private IList<object> _contentConsulair = new List<object>();
        private StringBuilder _agencyContentHtml = new StringBuilder();
        private StringBuilder _consulairContentHtml = new StringBuilder();

        private Embassy _embassy;
        private EmbassyMapData _embassyMapData;
        private ICommand _shareCommand;
        private string _shareHelpText;

        /// <summary>
        /// Runs the action of each hyperlink tapped on the page.
        /// </summary>
        private readonly IHyperlinkService _hyperlinkService;
        private CountrySummary _countrySummary;

        public EmbassyDetailViewModel(IHyperlinkService hyperlinkService)
        {
            _hyperlinkService = hyperlinkService;
        }

        public Embassy Embassy
        {
            get => _embassy;
            private set
            {
                if (Equals(_embassy, value)) return;

                _embassy = value;
                OnPropertyChanged();
            }
        }

        public EmbassyMapData EmbassyMapData
        {
            get => _embassyMapData;
            private set
            {
                if (Equals(_embassyMapData, value)) return;

                _embassyMapData = value;
                OnPropertyChanged();
            }
        }

        public IList<object> ContentAgency
        {
            get => _contentAgency;
            private set
            {
                if (Equals(ContentAgency, value)) return;

                _contentAgency = value;
                OnPropertyChanged();
            }
        }

        public IList<object> ContentConsulair
        {
            get => _contentConsulair;
            private set
            {
                if (Equals(ContentConsulair, value)) return;

                _contentConsulair = value;
                OnPropertyChanged();
            }
        }

        public ICommand ShareCommand
        {
            get => _shareCommand;
            private set
            {
                if (Equals(_shareCommand, value)) return;

                _shareCommand = value;
                OnPropertyChanged();
            }
        }

        public string ShareHelpText
        {
            get => _shareHelpText;
            set
            {
                if (string.Equals(_shareHelpText, value)) return;

                _shareHelpText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read builds a new string from the builder's current content. No property change is
        /// raised when the builder grows.
        /// </summary>
        public string AgencyContentHtml => _agencyContentHtml.ToString();
        public string ConsulairContentHtml => _consulairContentHtml.ToString();

        public override void Prepare(EmbassyDetailViewModelParameters parameters)
        {
            base.Prepare();
            Embassy = parameters.Embassy;
            _countrySummary = parameters.CountrySummary;

            // Title is set before the content is built because the route link uses it as its
            // subtitle.
            Title = Embassy.Title;
            // This is a format template, and its three placeholders are filled when the view is
            // tracked.
            AnalyticsPageName = "WSA05 {0} {1} {2}";
            ShareCommand = new AsyncCommand(ShareAsync);
            ShareHelpText = Translate("EmbassyListViewModel_Share_Accessibility");

            // Embassy must be assigned first because all three steps read it. Agency content is
            // built before consular content.
            AddEmbassyMap();
            AddAmbassador();
            AddConsulair();
        }

        protected override void TrackViewCreatedEvent()
        {
            // Fills the template with the country name, a translated section name and the embassy
            // title. It relies on Prepare having stored the country summary.
            AnalyticsService.TrackPage(string.Format(AnalyticsPageName, _countrySummary.Name, Translate("CountryDetail_BZ"), Title));
        }

        private async Task ShareAsync()
        {
            ShareTextRequest request = new ShareTextRequest
            {
                Title = Title,
                Uri = Embassy.CanonicalUrl
            };
            await Share.RequestAsync(request);
        }
    }
}
