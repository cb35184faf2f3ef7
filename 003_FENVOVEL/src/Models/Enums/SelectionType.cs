/*
 * Four selection styles; Radio is zero, so it is the default.
 */
namespace FENVOVEL.Models.Enums
{
    public enum SelectionType
    {
        Radio,
        Checkbox,
        BackgroundColor,
        None
    }
}
