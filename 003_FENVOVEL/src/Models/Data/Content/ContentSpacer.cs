/*
 * Content item with no data, marked only by its Spacer type.
 */
namespace FENVOVEL.Models.Data.Content
{
   public class ContentSpacer : IContentItem
    {
        public ContentItemType ContentItemType { get; set; } = ContentItemType.Spacer;
    }
}
