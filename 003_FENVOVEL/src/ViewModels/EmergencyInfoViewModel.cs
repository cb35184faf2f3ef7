/*
 * Loads the emergency information content blocks and the "More" data through DataService and opens
 * detail pages for them. Prepare must run before any load, because LoadContentAsync attaches
 * ShowContentBlockDetailCommand to every block it receives. InitializeAsync and RefreshAsync both
 * reload with the default retrieval mode and replace Items and More. Tapping a block pushes a
 * carousel detail page that also receives the whole Items list, while the contact command pushes a
 * single detail page for the contact block held in More.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FENVOVEL.Models.Enums;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using System.Windows.Input;
using BraroNix.Forms.Command;
using System;

namespace FENVOVEL.ViewModels
{
    public class EmergencyInfoViewModel : BaseViewModel
    {
        #region Public Properties

        // Commands
        private ICommand _contentBlockDetailCommand;
        private ICommand _contactWelneBexContentCommand;

        public ICommand ShowContentBlockDetailCommand
        {
            get => _contentBlockDetailCommand; private set
            {
                // Equality checks in these setters skip the change notification when the same
                // instance is assigned again.
                if (Equals(_contentBlockDetailCommand, value))
                    return;
                _contentBlockDetailCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ContactWelneBexCommand
        {
            get => _contactWelneBexContentCommand;
            private set
            {
                if (Equals(_contactWelneBexContentCommand, value))
                    return;
                _contactWelneBexContentCommand = value;
                OnPropertyChanged();
            }
        }

        // Items
        private IList<ContentBlock> _items;
        private Models.Data.More _more;

        public IList<ContentBlock> Items
        {
            get => _items; private set
            {
                if (Equals(Items, value))
                    return;
                _items = value;
                OnPropertyChanged();
            }
        }

        public Models.Data.More More
        {
            get => _more; private set
            {
                if (Equals(_more, value))
                    return;
                _more = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Prepare()
        {
            base.Prepare();
            Title = Translate("EmergencyInfo_Title");
            AnalyticsPageName = "HN01";
            // Created here, before InitializeAsync, so the load can hand this same instance to
            // each block as its NavigateToCommand.
            ShowContentBlockDetailCommand = new AsyncCommand<ContentBlock>(OpenContentBlockDetailPageAsync);
            // Runs OpenContactPageAsync, which does nothing until More holds a contact block.
            ContactWelneBexCommand = new AsyncCommand(OpenContactPageAsync);
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            await LoadContentAsync(RetrievalMode.Default);

        }

        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();
            await LoadContentAsync(RetrievalMode.Default);
        }

        #endregion

        #region -- Private helpers --

        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            // The busy indicator is shown for every retrieval mode except CacheOnly; this class
            // itself only loads with the default mode.
            if (retrievalMode != RetrievalMode.CacheOnly)
                IsBusy = true;

            DataResult<List<ContentBlock>> contentBlocks = await DataService.GetEmergencyInfoAsync(retrievalMode);
            // A missing result becomes an empty list, so Items is never null after a load and the
            // loop below simply does nothing.
            List<ContentBlock> contentBlockList = contentBlocks.Result ?? new List<ContentBlock>();

            int sortOrder = 0;
            foreach (ContentBlock contentBlock in contentBlockList)
            {
                contentBlock.ContentBlockSource = ContentBlockSource.EmergencyInfo;
                contentBlock.NavigateToCommand = ShowContentBlockDetailCommand;
                // Order follows the service's list order: three blocks get 0, 1 and 2.
                contentBlock.Order = sortOrder++;
            }

            // Items is assigned only after every block is tagged, so bindings never see a block
            // without its command.
            Items = contentBlockList;

            var moreContent = await DataService.GetMoreAsync(retrievalMode);
            // A missing result is replaced by an empty More, so the contact command finds no
            // contact block instead of reading through null.
            More = moreContent.Result ?? new Models.Data.More();

            if (retrievalMode != RetrievalMode.CacheOnly)
                IsBusy = false;
        }

        private async Task OpenContentBlockDetailPageAsync(ContentBlock contentBlock)
        {
            ContentBlockDetailViewModelParameters parameter = new ContentBlockDetailViewModelParameters
            {
                Title = contentBlock.Title,
                ContentBlock = contentBlock,
                ContentBlockSource = ContentBlockSource.EmergencyInfo,
                ContentSourceList = Items,
            };
            await NavigationService.NavigateAsync<CarouselContentBlockDetailViewModel, ContentBlockDetailViewModelParameters>(parameter, NavigationType.Push, false);
        }

        private async Task OpenContactPageAsync()
        {
            // The null-conditional guards the case where More is still null because no load has
            // finished.
            ContentBlock contentBlock = More?.ContactBzContent;
            if (contentBlock != null)
            {
                contentBlock.ContentBlockSource = ContentBlockSource.MoreContact;
                ContentBlockDetailViewModelParameters parameter = new ContentBlockDetailViewModelParameters
                {
                    ContentBlock = contentBlock,
                    ContentBlockSource = ContentBlockSource.MoreContact,
                    Title = Translate("More_Bz_Contact"),
                    AnalyticsPageName = string.Format("HN02 {0}", Title)
                };
                await NavigationService.NavigateAsync<ContentBlockDetailViewModel, ContentBlockDetailViewModelParameters>(parameter, NavigationType.Push, false);
            }
        }

        #endregion
    }
}
