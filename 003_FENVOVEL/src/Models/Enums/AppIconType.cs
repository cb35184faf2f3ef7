/*
 * Two icon variants, LightBackground and DarkBackground; LightBackground is the zero default.
 */
namespace FENVOVEL.Models.Enums
{
    public enum AppIconType
    {
        LightBackground,
        DarkBackground
    }
}
