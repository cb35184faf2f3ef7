/*
 * A button item within a content block, tagged with the Button item type so it can be told apart
 * from other IContentItem kinds.
 */
using System.Windows.Input;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models.Data.Content;

public class ContentButton : IContentItem
{
    public ContentItemType ContentItemType { get; set; } = ContentItemType.Button;

    public ContentButton() {}
    public ContentButton(string text)
    {
        Text = text;
    }

    /// <summary>
    /// Description defaults to an empty string, not null. No constructor sets HyperlinkCommand, so
    /// it must be assigned separately.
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
