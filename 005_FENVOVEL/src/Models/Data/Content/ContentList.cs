/*
 * A list item of a content block; Items stays null until it is set, and the type defaults to UL.
 */
namespace FENVOVEL.Models.Data.Content;

public class ContentList : IContentItem
{
    public IList<ContentListItem> Items { get; set; }
    public ContentItemType ContentItemType { get; set; } = ContentItemType.UL;
}
