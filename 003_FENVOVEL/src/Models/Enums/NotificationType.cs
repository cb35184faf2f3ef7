/*
 * Two notification kinds, Generic and Country; Generic is zero.
 */
namespace FENVOVEL.Models.Enums
{
    public enum NotificationType
    {
        Generic,
        Country
    }
}
