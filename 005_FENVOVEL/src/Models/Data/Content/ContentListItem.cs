/*
 * One entry of a content list, holding its position, its text and whether it is the first or last
 * entry.
 */
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models.Data.Content;

public class ContentListItem : IContentItem
{
    public ContentListItemType ContentListItemType { get; set; }
    public int Index { get; set; }
    public string Text { get; set; }
    /// <summary>
    /// The number is shown only for OL entries; any other list item type hides Index.
    /// </summary>
    public bool ShowIndex => ContentListItemType == ContentListItemType.OL;

    public bool IsFirstItem { get; set; }
    public bool IsLastItem { get; set; }
    
    public ContentItemType ContentItemType { get; set; } = ContentItemType.LI;
}
