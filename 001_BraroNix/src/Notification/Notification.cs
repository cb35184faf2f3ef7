/*
 * Static facade whose members all forward to the lazily created NotificationInstance singleton, so
 * all notification state lives in that one object. InitializeAsync has to complete first: the
 * other members reach the instance's IsInitialized check through InternalHelpers. RegisterAsync
 * and DeregisterAsync update the stored registration state, and SendNotificationAsync posts a
 * message without touching it.
 */
using BraroNix.Configuration;
using BraroNix.Notification.SendV2;
using BraroNix.Notification.Shared.Enum;
using BraroNix.Security;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraroNix.Notification
{
    public static class Notification
    {
        public static bool IsInitialized => NotificationInstance.Instance.IsInitialized;
        /// <summary>
        /// Can be set before InitializeAsync. The value is then held back and written to secure
        /// storage during initialization.
        /// </summary>
        public static string NotificationToken
        {
            get => NotificationInstance.Instance.NotificationToken;
            set => NotificationInstance.Instance.NotificationToken = value;
        }
        public static bool IsRegistered => NotificationInstance.Instance.IsRegistered;
        public static string UserKey => NotificationInstance.Instance.UserKey;
        public static IReadOnlyList<string> Topics => NotificationInstance.Instance.Topics;

        public static async Task InitializeAsync(TargetEnvironment targetEnvironment, string appId, string mnsSendUser = "", string mnsSendPassword = "")
            => await NotificationInstance.Instance.InitializeAsync(targetEnvironment, appId, mnsSendUser, mnsSendPassword);
        public static async Task<bool> RegisterAsync(string userKey = null, List<string> topics = null)
            => await NotificationInstance.Instance.RegisterAsync(userKey, topics);
        /// <summary>
        /// Deregistering by Username needs a non-blank UserKey, which only a successful
        /// RegisterAsync with a user key provides.
        /// </summary>
        public static async Task<bool> DeregisterAsync(DeregisterType deregisterType = DeregisterType.DeviceToken)
            => await NotificationInstance.Instance.DeregisterAsync(deregisterType);

        public static async Task<NotificationResponse> SendNotificationAsync(string app, NotificationRequest notificationRequest)
            => await NotificationInstance.Instance.SendNotificationAsync(app, notificationRequest);

    }
}
