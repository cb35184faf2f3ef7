/*
 * Immutable header data: the text, whether the separator line is visible, and an optional help
 * button with its command, parameter and accessibility title and subtitle. Every value is set once
 * in the constructor.
 */
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate;

public class HeaderData
{
    /// <summary>
    /// The defaults give a visible separator line and no help button. The help command and the
    /// accessibility texts stay null unless they are passed, even when helpButtonVisible is true.
    /// </summary>
    public HeaderData(string text, bool helpButtonVisible = false, bool isSeperatorLineVisible = true, ICommand helpCommand = null, object helpCommandParameter = null, string helpButtonAccessibilityTitle = null, string helpButtonAccessibilitySubtitle = null)
    {
        Text = text;
        HelpButtonVisible = helpButtonVisible;
        IsSeperatorLineVisible = isSeperatorLineVisible;
        HelpCommand = helpCommand;
        HelpCommandParameter = helpCommandParameter;
        HelpButtonAccessibilityTitle = helpButtonAccessibilityTitle;
        HelpButtonAccessibilitySubtitle = helpButtonAccessibilitySubtitle;
    }

    public string Text { get; private set; }
    public bool IsSeperatorLineVisible { get; private set; }
    public bool HelpButtonVisible { get; private set; }
    public ICommand HelpCommand { get; private set; }
    public object HelpCommandParameter { get; private set; }
    public string HelpButtonAccessibilityTitle { get; private set; }
    public string HelpButtonAccessibilitySubtitle { get; private set; }
}
