/*
 * Contract for content items: a settable ContentItemType property.
 */
namespace FENVOVEL.Models.Data.Content
{
    public interface IContentItem
    {
        ContentItemType ContentItemType { get; set; }
    }
}
