/*
 * Three themes with explicit values; Default is 0, Light 1, Dark 2.
 */
namespace FENVOVEL.Models.Enums
{
    public enum ThemeType
    {
        Default = 0,
        Light = 1,
        Dark = 2
    }
}
