/*
 * Turns one Country into a single HTML string in the constructor. The string is made of three
 * parts, each added only when its source text is non-empty, in this order: a last-modification
 * line, a modification section with a header, and the introduction. The constructor also sets up a
 * command that opens the list of BZ content blocks for the same country. The translation and
 * navigation services are used after construction only by that command and by the header text.
 */
using BraroNix.Forms.Behaviors;
using FENVOVEL.Data.Extensions;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;

namespace FENVOVEL.ViewModels
{
    public class TravelAdviceContentViewModel
    {
        private readonly Country _country;
        private readonly ITranslationService _translationService;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Opens the BZ content-block list for this country.
        /// </summary>
        public ICommand ShowMorePressedCommand { get; private set; }
        public string ContentHtml { get; private set; }
        public List<object> Content { get; private set; }
        public TravelAdviceContentViewModel(ITranslationService translationService, INavigationService navigationService, Country country)
        {
            _country = country;
            _translationService = translationService;
            _navigationService = navigationService;

            ShowMorePressedCommand = new AsyncCommand(OpenContentBlockListPageAsync);

            // Each helper appends to the same string, so the call order fixes the order of the
            // sections.
            var contentHtml = string.Empty;
            AddLastModificationDate(ref contentHtml);
            AddModification(ref contentHtml);
            AddIntroduction(ref contentHtml);

            ContentHtml = contentHtml;
        }

        private async Task OpenContentBlockListPageAsync()
        {
            // Passes the country's BzContent along with the Buza list type and a translated title.
            var parameters = new ContentBlockListViewModelParameters
            {
                Title = _translationService.Translate("CountryDetail_BZ_List_Title"),
                Content = _country.BzContent,
                ContentBlockListType = ContentBlockListType.Buza
            };
            await _navigationService.NavigateAsync<ContentBlockListViewModel, ContentBlockListViewModelParameters>(parameters);
        }

        private void AddLastModificationDate(ref string contentHtml)
        {
            if (!string.IsNullOrEmpty(_country.TravelAdviceModificationDate))
            {
                // The date text is split on '|'. For "Modified | 1 May", the header is "Modified"
                // and the value is "1 May". Text without a pipe becomes the header, and the value
                // is left empty.
                var travelAdviceModificationDateParts = _country.TravelAdviceModificationDate.Split('|');
                string categoryHeaderText = travelAdviceModificationDateParts.Length > 0 ? travelAdviceModificationDateParts[0].Trim() : string.Empty;
                string valueText = travelAdviceModificationDateParts.Length > 1 ? travelAdviceModificationDateParts[1].Trim() : string.Empty;
                // Header and value are placed on two lines, followed by a spacer rule.
                contentHtml += $"<p>{categoryHeaderText} <br> {valueText}</p> <hr class=\"spacer\"/>";
            }
        }
        private void AddModification(ref string contentHtml)
        {
            if (!string.IsNullOrEmpty(_country.TravelAdviceModifications))
            {
                // The Douane header is chosen only for an EuException country that also has a
                // linked BZ country name. Its format takes the linked name first and the country
                // name second, while the BZ format takes only the country name.
                var headerTextKey = _country.DouaneCountryType == DouaneCountryType.EuException && !string.IsNullOrEmpty(_country.LinkedBzCountryName) ? "TravelAdvice_Modification_Douane" : "TravelAdvice_Modification_BZ";
                var headerText = _country.DouaneCountryType == DouaneCountryType.EuException && !string.IsNullOrEmpty(_country.LinkedBzCountryName)
                    ? string.Format(_translationService.Translate(headerTextKey), _country.LinkedBzCountryName, _country.Name)
                    : string.Format(_translationService.Translate(headerTextKey), _country.Name);

                contentHtml += $"<h1>{headerText}</h1> <p>{_country.TravelAdviceModifications}</p>";
            }
        }

        private void AddIntroduction(ref string contentHtml)
        {
            if (!string.IsNullOrEmpty(_country.RawTravelAdviceIntroductionContent))
            {
                // Rewrites "h2" to "h1" by plain string replacement, so the introduction's
                // headings use the same level as the modification header.
                contentHtml += _country.RawTravelAdviceIntroductionContent.Replace("h2", "h1");
            }
        }
    }
}
