/*
 * Holds a titled list of content blocks for a list screen. Prepare hands the parameters to the
 * base, then copies the title, analytics name, block list and list type into properties whose
 * setters notify only on change.
 */
using System.Collections.Generic;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data.Content;

namespace FENVOVEL.ViewModels
{
    public class ContentBlockListViewModelParameters
    {
        public string Title { get; set; }

        public string AnalyticsPageName { get; set; }

        public IList<ContentBlock> Content { get; set; }

        public ContentBlockListType ContentBlockListType { get; set; }
    }

    public class ContentBlockListViewModel : BaseViewModel<ContentBlockListViewModelParameters>
    {
        public IList<ContentBlock> Content
        {
            get => _content;
            private set
            {
                // Equals compares list references here, so passing the same list instance again
                // raises no notification even if its items changed.
                if (Equals(Content, value))
                {
                    return;
                }

                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }
        
        public ContentBlockListType ContentBlockListType
        {
            get => _contentBlockListType;
            private set
            {
                if (_contentBlockListType == value)
                {
                    return;
                }

                _contentBlockListType = value;
                OnPropertyChanged(nameof(ContentBlockListType));
            }
        }

        public override void Prepare(ContentBlockListViewModelParameters parameters)
        {
            base.Prepare(parameters);

            Title = parameters.Title;
            AnalyticsPageName = parameters.AnalyticsPageName;
            // The parameter list is stored as given, so this view model and the caller share the
            // same list object.
            Content = parameters.Content;
            ContentBlockListType = parameters.ContentBlockListType;
        }

        IList<ContentBlock> _content;
        ContentBlockListType _contentBlockListType;
    }
}
