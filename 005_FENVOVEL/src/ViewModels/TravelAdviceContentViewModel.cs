/*
 * Builds one HTML string for a country's travel advice in the constructor and exposes it as
 * ContentHtml. The parts are appended in a fixed order: last modification date, then the
 * modification notice, then the raw introduction; each is skipped when its country field is null
 * or empty. ShowMorePressedCommand opens the content block list page with the country's BzContent
 * and the Buza list type.
 */
using System.Windows.Input;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.ViewModels;

public class TravelAdviceContentViewModel : BindableObject
{
    private readonly Country _country;

    private readonly ITranslationService _translationService;
    private readonly INavigationService _navigationService;

    private ICommand _showMorePressedCommand;
    private string _contentHtml;

    public ICommand ShowMorePressedCommand
    {
        get => _showMorePressedCommand;
        private set
        {
            _showMorePressedCommand = value;
            OnPropertyChanged(nameof(ShowMorePressedCommand));
        }
    }

    public string ContentHtml
    {
        get => _contentHtml;
        private set
        {
            _contentHtml = value;
            OnPropertyChanged(nameof(ContentHtml));
        }
    }

    public TravelAdviceContentViewModel(ITranslationService translationService, INavigationService navigationService, Country country)
    {
        _country = country;
        _translationService = translationService;
        _navigationService = navigationService;

        ShowMorePressedCommand = new AsyncCommand(OpenContentBlockListPageAsync);

        string contentHtml = string.Empty;

        // The order of these calls fixes the order of the sections on the page, since each one
        // appends to the same string.
        AddLastModificationDate(ref contentHtml);
        AddModification(ref contentHtml);

        AddIntroduction(ref contentHtml);

        // Set once; the HTML does not follow later changes to the country.
        ContentHtml = contentHtml;
    }

    /// <summary>
    /// Opens the full content block list for the country's BzContent with the Welnebex list type.
    /// </summary>
    private async Task OpenContentBlockListPageAsync()
    {
        // Content is the country's BzContent and the title comes from the translation key, no
        // matter which section the user was reading.
        var contentBlockListParameters = new ContentBlockListViewModelParameters
        {
            Title = _translationService.Translate("CountryDetail_BZ_List_Title"),
            Content = _country.BzContent,
            ContentBlockListType = ContentBlockListType.Buza
        };

        await _navigationService.NavigateAsync<ContentBlockListViewModel, ContentBlockListViewModelParameters>(contentBlockListParameters);
    }

    private void AddLastModificationDate(ref string contentHtml)
    {
        if (!string.IsNullOrEmpty(_country.TravelAdviceModificationDate))
        {
            // The field holds up to two dates split by '|': "A | B" becomes "<p>A <br> B</p>",
            // while a value without '|' gives "<p>A <br> </p>".
            string[] splittedDate = _country.TravelAdviceModificationDate.Split('|');

            // Split always returns at least one element, so dateOne is always taken from the first
            // part.
            string dateOne = splittedDate.Length >= 1 ? splittedDate[0].Trim() : string.Empty;
            string dateTwo = splittedDate.Length > 1 ? splittedDate[1].Trim() : string.Empty;

            contentHtml += $"<p>{dateOne} <br> {dateTwo}</p>" + $" <hr aria-hidden=\"true\" class=\"spacer\"/>";
        }
    }

    private void AddModification(ref string contentHtml)
    {
        if (!string.IsNullOrEmpty(_country.TravelAdviceModifications))
        {
            string modificationHeader;

            // The customs wording is used only for EU exception countries that also have a linked
            // country name; it fills two placeholders, the linked name then the country name,
            // while the other wording fills one with the country name.
            if (_country.DouaneCountryType == DouaneCountryType.EuException && !string.IsNullOrEmpty(_country.LinkedBzCountryName))
            {
                modificationHeader = string.Format(_translationService.Translate("TravelAdvice_Modification_Douane"), _country.LinkedBzCountryName, _country.Name);
            }
            else
            {
                modificationHeader = string.Format(_translationService.Translate("TravelAdvice_Modification_BZ"), _country.Name);
            }

            contentHtml += $"<h1>{modificationHeader}</h1> <p>{_country.TravelAdviceModifications}</p>";
        }
    }

    private void AddIntroduction(ref string contentHtml)
    {
        if (!string.IsNullOrEmpty(_country.RawTravelAdviceIntroductionContent))
        {
            // Replace changes every "h2" in the raw HTML, both opening and closing tags, so
            // "<h2>Intro</h2>" becomes "<h1>Intro</h1>".
            contentHtml = contentHtml +
                _country.RawTravelAdviceIntroductionContent
                    .Replace("h2", "h1");
        }
    }
}
