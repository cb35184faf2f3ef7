/*
 * Holds the values one content block tile is drawn from: title and subtitle, a light and a dark
 * background color, an image URL with light and dark foreground colors, and the command to run
 * when it is used. The constructor copies each argument into the matching settable property
 * without checks, so a null argument stays null.
 */
using System.Windows.Input;
using FENVOVEL.Models.Data.Content;

namespace FENVOVEL.Models.DataTemplate;

/// <summary>
/// Dataholder class for Bz ContentBlock item.
/// </summary>
public class BzContentBlockData
{
    #region Constructor(s)

    public BzContentBlockData(string title,
                              string subTitle,
                              Color lightBackgroundColor,
                              Color darkBackgroundColor,
                              string imageUrl,
                              Color imageForegroundLightColor,
                              Color imageForegroundDarkColor,
                              ICommand command)
    {
        Title = title;
        SubTitle = subTitle;
        LightBackgroundColor = lightBackgroundColor;
        DarkBackgroundColor = darkBackgroundColor;
        ImageUrl = imageUrl;
        ImageForegroundLightColor = imageForegroundLightColor;
        ImageForegroundDarkColor = imageForegroundDarkColor;
        Command = command;
    }
    #endregion Constructor(s)

    #region Properties

    public string Title { get; set; }

    public string SubTitle { get; set; }

    /// <summary>
    /// Both theme variants are kept side by side; which one is shown is decided by whoever binds to
    /// this object, not here.
    /// </summary>
    public Color LightBackgroundColor { get; set; }

    public Color DarkBackgroundColor { get; set; }

    public string ImageUrl { get; set; }

    public Color ImageForegroundLightColor { get; set; }

    public Color ImageForegroundDarkColor { get; set; }

    public ICommand Command { get; set; }
    #endregion Properties
}
