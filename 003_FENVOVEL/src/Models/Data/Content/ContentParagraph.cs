/*
 * Paragraph content item holding display text, with ContentItemType starting as P.
 */
namespace FENVOVEL.Models.Data.Content
{
    public class ContentParagraph : IContentItem
    {
        public ContentItemType ContentItemType { get; set; } = ContentItemType.P;
        /// <summary>
        /// Current display text.
        /// </summary>
        public string Text { get; set; }
    }
}
