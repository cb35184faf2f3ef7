/*
 * Six content areas, ConversionData through WorldMap; ConversionData is zero.
 */
namespace FENVOVEL.Models.Enums
{
    public enum LastModifiedType
    {
        ConversionData,
        Countries,
        EmergencyInfo,
        More,
        NewsItems,
        WorldMap
    }
}
