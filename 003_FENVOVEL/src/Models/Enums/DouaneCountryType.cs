/*
 * Three country kinds, NonEu, Eu and EuException; NonEu is the zero default.
 */
namespace FENVOVEL.Models.Enums
{
    public enum DouaneCountryType
    {
        NonEu,
        Eu,
        EuException
    }
}
