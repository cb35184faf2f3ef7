/*
 * Shows one help topic picked out of the general "more" content by its title. Prepare stores the
 * title, analytics name, a close command and the resource name. InitializeAsync and RefreshAsync
 * then call LoadContentAsync, which fetches all content and takes the first help item whose title
 * contains the resource name. That item fills Content and ContentHtml, and Content is one list
 * object reused across loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.ViewModels
{
    public class GenericInformationViewModelParameters
    {
        public string Title { get; set; }

        public string AnalyticsPageName { get; set; }

        public string ResourceName { get; set; }
    }

    public class GenericInformationViewModel : BaseViewModel<GenericInformationViewModelParameters>
    {   
        private ICommand _closePageCommand;
        private string _contentHtml;
        private string _resourceName;
        /// <summary>
        /// Starts as an empty list so LoadContentAsync can Clear and Add on it without a prior
        /// assignment.
        /// </summary>
        private IList<IContentItem> _content = new List<IContentItem>();
        
        public ICommand ClosePageCommand
        {
            get => _closePageCommand;
            set
            {
                if (Equals(_closePageCommand, value))
                {
                    return;
                }

                _closePageCommand = value;
                OnPropertyChanged(nameof(ClosePageCommand));
            }
        }

        public IList<IContentItem> Content
        {
            get => _content;
            set
            {
                if (Equals(Content, value))
                {
                    return;
                }

                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        public string ContentHtml
        {
            get => _contentHtml;
            private set
            {
                if (string.Equals(_contentHtml, value, StringComparison.Ordinal))
                {
                    return;
                }

                _contentHtml = value;
                OnPropertyChanged(nameof(ContentHtml));
            }
        }

        /// <summary>
        /// Always false; nothing in this class changes it.
        /// </summary>
        public bool IsDisconnected
        {
            get
            {
                return false;
            }
        }

        public override void Prepare(GenericInformationViewModelParameters parameters)
        {
            base.Prepare();

            Title = parameters.Title;
            AnalyticsPageName = parameters.AnalyticsPageName;

            ClosePageCommand = new AsyncCommand(ClosePage);

            // Kept only as the search text for LoadContentAsync, so Prepare must run before
            // InitializeAsync matches titles against it.
            _resourceName = parameters.ResourceName;
        }
        
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            await LoadContentAsync();
        }
        
        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();

            await LoadContentAsync(RetrievalMode.Default);
        }
        
        async Task LoadContentAsync(RetrievalMode retrievalMode = RetrievalMode.Default)
        {
            // The busy indicator is shown only for modes other than CacheOnly; both callers in
            // this class use Default.
            if (retrievalMode != RetrievalMode.CacheOnly)
            {
                IsBusy = true;
            }

            // There's no getter for a specific Q&A content topic, so we retrieve all content and pick the topic we need
            var moreAboutResult = await DataService.GetMoreAsync(retrievalMode);
            // Matching is a case-insensitive substring test and the first match wins, so a
            // resource name "faq" matches a title "General FAQ". A null at any step of the chain
            // leaves headerContent null.
            var headerContent = moreAboutResult?.Result?.HelpContent?.FirstOrDefault(x => x.Title.ToLower().Contains(_resourceName.ToLower()));
            
            // With no matching topic nothing is changed, so content from an earlier load stays
            // visible.
            if (headerContent != null)
            {
                if (headerContent.Content != null)
                {
                    Content.Clear();
                    foreach (var content in headerContent.Content)
                    {
                        // Items replace the existing list's contents, and adding to the list
                        // raises no property change.
                        Content.Add(content);
                    }
                }
                
                // An empty RawContent keeps the previous ContentHtml rather than clearing it.
                if (!string.IsNullOrEmpty(headerContent.RawContent))
                {
                    ContentHtml = headerContent.RawContent;
                }
            }

            if (retrievalMode != RetrievalMode.CacheOnly)
            {
                IsBusy = false;
            }
        }

        async Task ClosePage()
        {
            await NavigationService.CloseModalAsync(true);
        }
    }
}
