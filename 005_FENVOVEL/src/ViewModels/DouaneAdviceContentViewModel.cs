/*
 * Builds the customs section of a country's detail page. The country's first customs content block
 * is shown inline as HTML, and a single list row opens a separate list of the remaining blocks.
 * The command has to exist before that row is built, because the row stores the command object
 * itself.
 */
namespace FENVOVEL.ViewModels
{
    using BraroNix.Forms.Command;
    using Models.Data;
    using Models.Data.Content;
    using Models.DataTemplate;
    using Models.Enums;
    using Services.Interfaces;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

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

            // If the country has no customs blocks, ContentHtml stays null.
            if (_country.DouaneContent.FirstOrDefault() != null)
            {
                ContentHtml = _country.DouaneContent.FirstOrDefault().RawContent;
            }
           
            // Holds one row, whose tap runs ShowMorePressedCommand.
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

        async Task OpenContentBlockListPageAsync()
        {
            var contentBlockListParameters = new ContentBlockListViewModelParameters
            {
                Content = _country.DouaneContent.Except(new List<ContentBlock> { _country.DouaneContent.FirstOrDefault() }).ToList(),
                ContentBlockListType = ContentBlockListType.Douane
            };

            await _navigationService.NavigateAsync<ContentBlockListViewModel, ContentBlockListViewModelParameters>(contentBlockListParameters);
        }
    }
}
