/*
 * A paragraph item of a content block, tagged P by default, holding its Text.
 */
namespace FENVOVEL.Models.Data.Content;

public class ContentParagraph : IContentItem
{
    public string Text { get; set; }
    public ContentItemType ContentItemType { get; set; } = ContentItemType.P;
}
