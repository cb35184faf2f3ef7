/*
 * Two positions, Top and Bottom; Top is the zero default.
 */
namespace FENVOVEL.Models.Enums
{
    public enum SeparatorPosition
    {
        Top,
        Bottom
    }
}
