/*
 * Separator placement: Top, which is 0 and the default, or Bottom.
 */
namespace FENVOVEL.Models.Enums;

public enum SeparatorPosition
{
    Top,
    Bottom
}
