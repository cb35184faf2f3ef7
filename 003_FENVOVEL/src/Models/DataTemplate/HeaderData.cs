/*
 * Header row data: a text, a separator flag, and an optional help button with its command, command
 * parameter and accessibility title and subtitle.
 */
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate
{
    public class HeaderData 
    {
        /// <summary>
        /// Without optional arguments the help button is hidden, the separator line is shown, and
        /// the command, parameter and accessibility texts are null; for example, new
        /// HeaderData("Title") gives a plain header with a separator.
        /// </summary>
        public HeaderData(string text
            , bool helpButtonVisible = false
            , bool isSeperatorLineVisible = true
            , ICommand helpCommand = null
            , object helpCommandParameter = null
            , string helpButtonAccessibilityTitle = null
            , string helpButtonAccessibilitySubtitle = null)
        {
            Text = text;
            HelpButtonVisible = helpButtonVisible;
            IsSeperatorLineVisible = isSeperatorLineVisible;
            HelpCommand = helpCommand;
            HelpCommandParameter = helpCommandParameter;
            HelpButtonAccessibilityTitle = helpButtonAccessibilityTitle;
            HelpButtonAccessibilitySubtitle = helpButtonAccessibilitySubtitle;
        }

        /// <summary>
        /// Every property has a private setter, so a header cannot change after it is built.
        /// </summary>
        public string Text { get; private set; }

        public bool IsSeperatorLineVisible { get; private set; }

        public bool HelpButtonVisible { get; private set; }

        public ICommand HelpCommand { get; private set; }

        public object HelpCommandParameter { get; private set; }

        public string HelpButtonAccessibilityTitle { get; private set; }

        public string HelpButtonAccessibilitySubtitle { get; private set; }
    }
}
