/*
 * Kinds in alphabetical order; inserting one alphabetically renumbers those after it.
 */
namespace FENVOVEL.Models.Enums;

public enum LastModifiedType
{
    ConversionData,
    Countries,
    EmergencyInfo,
    More,
    NewsItems,
    WorldMap
}
