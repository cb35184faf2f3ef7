/*
 * Two button positions, LeftButton and RightButton; LeftButton is the zero default.
 */
namespace FENVOVEL.Models.Enums
{
    public enum PrimaryButton
    {
        LeftButton,
        RightButton
    }
}
