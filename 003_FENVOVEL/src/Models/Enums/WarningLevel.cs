/*
 * Five levels; Error is zero, so default(WarningLevel) is Error, not None.
 */
namespace FENVOVEL.Models.Enums
{
    public enum WarningLevel
    {
        Error,
        Info,
        Success,
        Warning,
        None
    }
}
