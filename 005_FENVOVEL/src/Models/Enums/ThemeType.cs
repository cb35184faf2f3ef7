/*
 * Theme choices; Default is 0 and is distinct from Light and Dark.
 */
namespace FENVOVEL.Models.Enums;

public enum ThemeType
{
    Default,
    Light,
    Dark
}
