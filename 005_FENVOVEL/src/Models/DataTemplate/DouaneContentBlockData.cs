/*
 * Holds one customs content block tile: the same texts, light and dark colors and image as the
 * plain content block item, plus the block list it leads to and a show-more command. The
 * constructor also builds the parameters for the content block list page from the title, analytics
 * page name, list and list type, so the tile carries everything needed to open that page. Content,
 * the command and the parameters are only set in the constructor; the texts, colors and image stay
 * settable.
 */
using System.Windows.Input;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.ViewModels;

namespace FENVOVEL.Models.DataTemplate;

/// <summary>
/// Dataholder class for Douane ContentBlock item.
/// </summary>
public class DouaneContentBlockData
{
    #region Constructor(s)

    /// <summary>
    /// When no list type is passed, ContentBlockListType.Default is used for the list page.
    /// </summary>
    public DouaneContentBlockData(string title,
                                  string subTitle,
                                  string analyticsPageName,
                                  IList<ContentBlock> content,
                                  Color lightBackgroundColor,
                                  Color darkBackgroundColor,
                                  string imageUrl,
                                  Color imageForegroundLightColor,
                                  Color imageForegroundDarkColor,
                                  ICommand showMoreCommmand,
                                  ContentBlockListType contentBlockListType = ContentBlockListType.Default)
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
        // Built once here; later changes to Title or SubTitle are not carried into these
        // parameters.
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

    public string SubTitle { get; set; }

    public IList<ContentBlock> Content { get; private set; }

    /// <summary>
    /// Both background variants are kept; picking the one for the current theme is left to the
    /// binding side.
    /// </summary>
    public Color LightBackgroundColor { get; set; }

    public Color DarkBackgroundColor { get; set; }

    public string ImageUrl { get; set; }

    public Color ImageForegroundLightColor { get; set; }

    public Color ImageForegroundDarkColor { get; set; }

    public ICommand ShowMoreCommand { get; private set; }

    public ContentBlockListViewModelParameters ContentBlockListParameters { get; private set; }
    #endregion Properties
}
