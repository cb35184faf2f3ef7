/*
 * Content item kinds; only H1 headers get the main header template.
 */
namespace FENVOVEL.Models.Data.Content;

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
