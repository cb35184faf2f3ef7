/*
 * Button content item with text, description, URI, hyperlink type and command; ContentItemType
 * defaults to Button.
 */
using FENVOVEL.Models.Enums;
using System.Windows.Input;

namespace FENVOVEL.Models.Data.Content
{
    public class ContentButton : IContentItem
    {
        public ContentItemType ContentItemType { get; set; } = ContentItemType.Button;

        public ContentButton()
        {

        }

        public ContentButton(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Description defaults to an empty string; no constructor sets HyperlinkCommand, so it has
        /// to be assigned separately.
        /// </summary>
        public ContentButton(HyperlinkType contentButtonType, string text, string uri, string description = "")
        {
            ContentButtonType = contentButtonType;
            Text = text;
            Uri = uri;
            Description = description;
        }

        public string Text { get; set; }
        public string Description { get; set; }
        public string Uri { get; set; }
        public HyperlinkType ContentButtonType { get; set; }
        public ICommand HyperlinkCommand { get; set; }
       
    }
}
