/*
 * Content item for an unordered list; Items holds ContentListItem entries and has no default.
 */
using System.Collections.Generic;

namespace FENVOVEL.Models.Data.Content
{
    public class ContentList : IContentItem
    {
        public ContentItemType ContentItemType { get; set; } = ContentItemType.UL;
        public IList<ContentListItem> Items { get; set; }
    }
}
