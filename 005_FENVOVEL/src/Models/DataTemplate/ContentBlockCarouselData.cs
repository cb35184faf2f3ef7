/*
 * Holds one carousel row of content blocks: its title, the block list, a show-more command, and a
 * parameter object built up front so the full list page can be opened from this row without
 * rebuilding it.
 */
using System.Windows.Input;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Models.DataTemplate;

/// <summary>
/// Dataholder class for ContentBlockList item.
/// </summary>
/// 
public class ContentBlockCarouselData
{
    #region Constructor(s)

    public ContentBlockCarouselData(string title, string analyticsPageName, IList<ContentBlock> content, ICommand showMoreCommand, ContentBlockListType contentBlockListType = ContentBlockListType.Default)
    {
        Title = title;
        Content = content;
        ShowMoreCommand = showMoreCommand;
        // The parameters take the title as it is at construction, so setting Title on this object
        // later does not change the title the list page receives.
        ContentBlockListParameters = new ContentBlockListViewModelParameters
        {
            Title = title,
            AnalyticsPageName = analyticsPageName,
            Content = content,
            ContentBlockListType = contentBlockListType
        };
    }
    #endregion Constructor(s)

    #region Properties

    public string Title { get; set; }

    public IList<ContentBlock> Content { get; private set; }

    public ContentBlockListViewModelParameters ContentBlockListParameters { get; private set; }

    public ICommand ShowMoreCommand { get; private set; }
    /// <summary>
    /// The only property the constructor leaves unset; it keeps its default until a caller assigns
    /// it.
    /// </summary>
    public Country Country { get; set; }
    #endregion Properties
}
