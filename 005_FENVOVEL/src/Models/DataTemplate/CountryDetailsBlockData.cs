/*
 * Display data for one details block: a title, a subtitle, an image URL, light and dark background
 * colours, light and dark image foreground colours, and a command with its parameter. The
 * constructor takes every value by position, so callers must keep each colour pair in
 * light-then-dark order.
 */
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace FENVOVEL.Models.DataTemplate;

public class CountryDetailsBlockData
{
    public CountryDetailsBlockData(string title, string subTitle, Color lightBackgroundColor, Color darkBackgroundColor, string imageUrl, Color imageForegroundLightColor, Color imageForegroundDarkColor, ICommand command, object commandParameter)
    {
        Title = title;
        SubTitle = subTitle;
        LightBackgroundColor = lightBackgroundColor;
        DarkBackgroundColor = darkBackgroundColor;
        ImageUrl = imageUrl;
        ImageForegroundLightColor = imageForegroundLightColor;
        ImageForegroundDarkColor = imageForegroundDarkColor;
        Command = command;
        CommandParameter = commandParameter;
    }

    public string Title { get; set; }
    public string SubTitle { get; set; }
    public Color LightBackgroundColor { get; set; }
    public Color DarkBackgroundColor { get; set; }
    public string ImageUrl { get; set; }
    public Color ImageForegroundLightColor { get; set; }
    public Color ImageForegroundDarkColor { get; set; }
    /// <summary>
    /// The parameter is whatever object the caller supplies; nothing here checks its type against
    /// the command.
    /// </summary>
    public ICommand Command { get; set; }
    public object CommandParameter { get; set; }
}
