using System.Collections.Generic;
using System.Drawing;
using System.Windows.Input;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Models.DataTemplate
{
    /// <summary>
    /// Customs block data; besides its own fields it prepares the parameters for the full content
    /// list opened by show more.
    /// </summary>
    public class DouaneContentBlockData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DouaneContentBlockData"/> class.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="subTitle">Sub title.</param>
        /// <param name="analyticsPageName">Analytics page name.</param>
        /// <param name="content">Content.</param>
        /// <param name="lightBackgroundColor">Light background color.</param>
        /// <param name="darkBackgroundColor">Dark background color.</param>
        /// <param name="imageUrl">Image URL.</param>
        /// <param name="imageForegroundLightColor">Image foreground light color.</param>
        /// <param name="imageForegroundDarkColor">Image foreground dark color.</param>
        /// <param name="showMoreCommmand">Show more commmand.</param>
        /// <param name="contentBlockListType">Content block list type.</param>
        public DouaneContentBlockData(string title, string subTitle, string analyticsPageName, IList<ContentBlock> content, Color lightBackgroundColor, Color darkBackgroundColor, string imageUrl, Color imageForegroundLightColor, Color imageForegroundDarkColor, ICommand showMoreCommmand, ContentBlockListType contentBlockListType = ContentBlockListType.Default)
        {
            Title = title;
            SubTitle = subTitle;
            Content = content;
            LightBackgroundColor = lightBackgroundColor;
            DarkBackgroundColor = darkBackgroundColor;
            ImageUrl = imageUrl;
            ImageForegroundLightColor = imageForegroundLightColor;
            ImageForegroundDarkColor = imageForegroundDarkColor;
            ShowMoreCommand = showMoreCommmand;
            // Built from the constructor arguments once; changing Title afterwards leaves the list
            // parameters with the old title.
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
        /// Gets or sets the sub title.
        /// </summary>
        /// <value>The sub title.</value>
        public string SubTitle { get; set; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>The content.</value>
        public IList<ContentBlock> Content { get; private set; }

        /// <summary>
        /// Gets or sets the light color of the background.
        /// </summary>
        /// <value>The color of the background light.</value>
        public Color LightBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the background dark.
        /// </summary>
        /// <value>The color of the background dark.</value>
        public Color DarkBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        /// <value>The image URL.</value>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the color of the image foreground light.
        /// </summary>
        /// <value>The color of the image foreground light.</value>
        public Color ImageForegroundLightColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the image foreground dark.
        /// </summary>
        /// <value>The color of the image foreground dark.</value>
        public Color ImageForegroundDarkColor { get; set; }

        /// <summary>
        /// Gets the show more command.
        /// </summary>
        /// <value>The show more command.</value>
        public ICommand ShowMoreCommand { get; private set; }

        /// <summary>
        /// Gets the content block list parameters.
        /// </summary>
        /// <value>The content block list parameters.</value>
        public ContentBlockListViewModelParameters ContentBlockListParameters { get; private set; }
    }
}
