/*
 * Chooses whether a deregistration is keyed by device token or by username.
 */
namespace BraroNix.Notification.Shared.Enum
{
  public enum DeregisterType
  {
    DeviceToken,
    Username
  }
}
