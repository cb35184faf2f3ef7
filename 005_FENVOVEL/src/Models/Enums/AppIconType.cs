/*
 * Two app icon variants; LightBackground is 0 and so the default.
 */
namespace FENVOVEL.Models.Enums;

public enum AppIconType
{
    LightBackground,
    DarkBackground
}
