/*
 * Content element kinds: headings H1–H6, paragraph, lists, list item, button, spacer. Unknown is
 * zero.
 */
namespace FENVOVEL.Models.Data.Content
{
    public enum ContentItemType
    {
        Unknown,
        H1,
        H2,
        H3,
        H4,
        H5,
        H6,
        P,
        UL,
        OL,
        LI,
        Button,
        Spacer
    }
}
