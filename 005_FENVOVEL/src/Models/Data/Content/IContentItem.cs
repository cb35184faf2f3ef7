/*
 * Gives every implementing content item a settable ContentItemType.
 */
namespace FENVOVEL.Models.Data.Content;

public interface IContentItem
{
    public ContentItemType ContentItemType { get; set; }
}
