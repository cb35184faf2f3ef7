/*
 * Notification kinds: Generic, which is 0 and the default, or Country.
 */
namespace FENVOVEL.Models.Enums;

public enum NotificationType
{
    Generic,
    Country
}
