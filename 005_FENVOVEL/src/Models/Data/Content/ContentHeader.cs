/*
 * A heading item of a content block; it is tagged H1 by default and Text holds its wording.
 */
namespace FENVOVEL.Models.Data.Content;

public class ContentHeader : IContentItem
{
    public string Text { get; set; }
    public ContentItemType ContentItemType { get; set; } = ContentItemType.H1;
}
