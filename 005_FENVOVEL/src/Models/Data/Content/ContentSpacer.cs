/*
 * A content item with no data beyond its type, which defaults to Spacer.
 */
namespace FENVOVEL.Models.Data.Content;

public class ContentSpacer : IContentItem
{
    public ContentItemType ContentItemType { get; set; } = ContentItemType.Spacer;
}
