/*
 * Two list kinds, UL and OL; UL is the zero default.
 */
namespace FENVOVEL.Models.Data.Content
{
    public enum ContentListItemType
    {
        UL,
        OL
    }
}
