/*
 * Conversion kinds; Currency is 0, so an unset value reads as Currency.
 */
namespace FENVOVEL.Models.Enums;

public enum ConversionType
{
    Currency,
    Volume,
    Weight
}
