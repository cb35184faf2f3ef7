/*
 * List entry holding its type, position, text and first/last flags, with ContentItemType set to
 * LI.
 */
using System;

namespace FENVOVEL.Models.Data.Content
{
   public class ContentListItem : IContentItem
    {
        public ContentItemType ContentItemType { get; set; } = ContentItemType.LI;
        public ContentListItemType ContentListItemType { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// Is the item content ordered list. 
        /// </summary>
        public bool ShowIndex => ContentListItemType == ContentListItemType.OL;
        public string Text { get; set; }
        public bool IsFirstItem { get; set; }
        public bool IsLastItem { get; set; }
    }
}
