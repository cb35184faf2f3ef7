/*
 * Content block list kinds; Default is 0, so an unset value reads as Default.
 */
namespace FENVOVEL.Models.Enums;

public enum ContentBlockListType
{
    Default,
    Emergency,
    Buza,
    Douane
}
