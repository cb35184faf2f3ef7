/*
 * Holds one information service item: header, body and button texts, whether a separator line
 * shows, the command to run and a link. The link string becomes a Uri in the constructor.
 */
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate;

/// <summary>
/// Dataholder class for <see cref="CarouselView"/> item.
/// </summary>
public class InformationServiceData
{

    #region Constructor(s)

    public InformationServiceData(string headerText, string bodyText, string buttonText, ICommand command, string uri,
                                  bool seperatorLineVisible = true)
    {
        HeaderText = headerText;
        // Defaults to true, so the separator shows unless a caller turns it off.
        IsSeperatorLineVisible = seperatorLineVisible;
        BodyText = bodyText;
        ButtonText = buttonText;
        Command = command;
        // new Uri throws on a null, relative or malformed string, so a bad link fails construction
        // of the whole item.
        Uri = new Uri(uri);
    }

    #endregion Constructor(s)

    #region Properties

    public string HeaderText { get; private set; }

    public bool IsSeperatorLineVisible { get; private set; }

    public string BodyText { get; set; }

    public string ButtonText { get; private set; }

    public ICommand Command { get; set; }

    public Uri Uri { get; set; }

    #endregion Properties
}
