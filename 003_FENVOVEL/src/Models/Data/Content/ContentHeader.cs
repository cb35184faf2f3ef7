/*
 * Heading content item whose ContentItemType starts as H1 but stays settable.
 */
namespace FENVOVEL.Models.Data.Content
{
    public class ContentHeader : IContentItem
    {
        public ContentItemType ContentItemType { get; set; } = ContentItemType.H1;
        /// <summary>
        /// Heading text.
        /// </summary>
        public string Text { get; set; }
    }
}
