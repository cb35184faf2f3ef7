/*
 * Builds the customs section of a country page. The first customs content block of the country is
 * exposed as raw HTML, and a single list row opens a page that lists the remaining blocks. The
 * row's command runs OpenContentBlockListPageAsync, which reads the same country's blocks again
 * when tapped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.ViewModels
{
    public class DouaneAdviceContentViewModel
    {
        private readonly Country _country;
        private readonly ITranslationService _translationService;
        private readonly INavigationService _navigationService;

        public ICommand ShowMorePressedCommand { get; private set; }

        public string ContentHtml { get; private set; }
        public List<object> Content { get; private set; }

        public DouaneAdviceContentViewModel(ITranslationService translationService, INavigationService navigationService, Country country)
        {
            _country = country;
            _translationService = translationService;
            _navigationService = navigationService;

            ShowMorePressedCommand = new AsyncCommand(OpenContentBlockListPageAsync);

            // With no blocks, ContentHtml stays null and only the list row is shown.
            if (_country.DouaneContent.FirstOrDefault() != null)
            {
                ContentHtml = _country.DouaneContent.FirstOrDefault().RawContent;
            }

            // The single row reuses ShowMorePressedCommand, so the command has to be created
            // before this list is built.
            Content = new List<object>
            {
                new DefaultItemData
                {
                    Icon = "icon_3914_melding",
                    Title = _translationService.Translate("CountryDetail_Douane_List"),
                    Accessory = "icon_chevron_right",
                    Command = ShowMorePressedCommand
                }
            };
        }

        private async Task OpenContentBlockListPageAsync()
        {
            // The first block is already shown through ContentHtml, so it is removed here. Except
            // is a set operation, so it also drops duplicate blocks and any other block equal to
            // the first.
            var viewModelParameters = new ContentBlockListViewModelParameters
            {
                Content = _country.DouaneContent.Except(new List<ContentBlock> { _country.DouaneContent.FirstOrDefault() }).ToList(),
                ContentBlockListType = ContentBlockListType.Douane
            };

            await _navigationService.NavigateAsync<ContentBlockListViewModel, ContentBlockListViewModelParameters>(viewModelParameters);
        }
    }
}
