/*
 * Marks which of two buttons is primary; LeftButton is 0, the default.
 */
namespace FENVOVEL.Models.Enums;

public enum PrimaryButton
{
    LeftButton,
    RightButton
}
