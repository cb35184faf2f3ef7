/*
 * Data for an information block: header, body and button texts, a command, a link target, and a
 * separator flag.
 */
using System;
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate
{
    public class InformationServiceData
    {
        public InformationServiceData(string headerText
            , string bodyText
            , string buttonText
            , ICommand command
            , string uri
            , bool seperatorLineVisible = true)

        {
            HeaderText = headerText;
            IsSeperatorLineVisible = seperatorLineVisible;
            BodyText = bodyText;
            ButtonText = buttonText;
            Command = command;
            // The string is parsed here, so a null uri throws ArgumentNullException and a relative
            // or malformed one throws UriFormatException; no instance is created in either case.
            Uri = new Uri(uri);
        }

        public string HeaderText { get; private set; }

        public bool IsSeperatorLineVisible { get; private set; }

        public string BodyText { get; set; }

        public string ButtonText { get; private set; }

        public ICommand Command { get; set; }

        public Uri Uri { get; set; }
    }
}
