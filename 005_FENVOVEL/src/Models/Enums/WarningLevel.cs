/*
 * Message levels; Error is 0, so an unset level reads as Error, not None.
 */
namespace FENVOVEL.Models.Enums;

public enum WarningLevel
{
    Error,
    Info,
    Success,
    Warning,
    None
}
