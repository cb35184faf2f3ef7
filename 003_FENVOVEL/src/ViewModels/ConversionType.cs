/*
 * Enumerates the three conversion kinds; Currency comes first and so is the zero value.
 */
namespace FENVOVEL.ViewModels
{
    public enum ConversionType
    {
        Currency,
        Volume,
        Weight
    }
}
