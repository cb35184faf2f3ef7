/*
 * Selection styles; Radio is 0, so an unset value is Radio, not None.
 */
namespace FENVOVEL.Models.Enums;

public enum SelectionType
{
    Radio,
    Checkbox,
    BackgroundColor,
    None
}
