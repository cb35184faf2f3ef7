/*
 * Same names as in ContentItemType but valued 0 and 1, not 8 and 9.
 */
namespace FENVOVEL.Models.Data.Content;

public enum ContentListItemType
{
    UL,
    OL
}
