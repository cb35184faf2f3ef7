/*
 * Three country classes; NonEu is 0, so an unset value reads as NonEu.
 */
namespace FENVOVEL.Models.Enums;

public enum DouaneCountryType
{
    NonEu,
    Eu,
    EuException
}
