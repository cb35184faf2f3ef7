using System.Collections.Generic;
using System.Windows.Input;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Models.DataTemplate
{
    /// <summary>
    /// Content block carousel data.
    /// </summary>
    public class ContentBlockCarouselData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContentBlockCarouselData"/> class.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="analyticsPageName">Analytics page name.</param>
        /// <param name="content">Content.</param>
        /// <param name="showMoreCommand">Show more command.</param>
        public ContentBlockCarouselData(string title, string analyticsPageName, IList<ContentBlock> content, ICommand showMoreCommand, ContentBlockListType contentBlockListType = ContentBlockListType.Default)
        {
            // The same title and content list are reused for the show-more list parameters, so
            // both show the same blocks.
            Title = title;
            Content = content;
            ShowMoreCommand = showMoreCommand;
            // Parameters are built once here; setting Title later does not update
            // ContentBlockListParameters.Title.
            ContentBlockListParameters = new ContentBlockListViewModelParameters
            {
                Title = title,
                AnalyticsPageName = analyticsPageName,
                Content = content,
                ContentBlockListType = contentBlockListType
            };
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>The content.</value>
        public IList<ContentBlock> Content { get; private set; }

        /// <summary>
        /// Gets the content block list parameters.
        /// </summary>
        /// <value>The content block list parameters.</value>
        public ContentBlockListViewModelParameters ContentBlockListParameters { get; private set; }

        /// <summary>
        /// Gets the show more command.
        /// </summary>
        /// <value>The show more command.</value>
        public ICommand ShowMoreCommand { get; private set; }

        /// <summary>
        /// Not set by the constructor; stays null unless assigned afterwards.
        /// </summary>
        public Country Country { get; set; }
    }
}
