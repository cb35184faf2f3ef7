/*
 * Notification send models: NotificationRequest is posted as the body by SendNotificationAsync,
 * and NotificationResponse is what a successful reply is parsed into. A request holds a recipient
 * filter, optional string data and one Content. That Content pairs plain and localized text with
 * per-platform sections whose fields overlap the shared ones.
 */
using System.Collections.Generic;

namespace BraroNix.Notification.SendV2
{
    public class Content
    {
        public string Title { get; set; }
        /// <summary>
        /// Sits beside the plain Title, so a request can carry literal text, a localization key
        /// with values, or both.
        /// </summary>
        public LocalizedString TitleLocalized { get; set; }
        public string Body { get; set; }
        public LocalizedString BodyLocalized { get; set; }
        public string Sound { get; set; }
        public string Tag { get; set; }
        public string ClickAction { get; set; }
        /// <summary>
        /// Android and iOS sections repeat Sound and ClickAction, so the shared fields and the
        /// platform ones can be set independently.
        /// </summary>
        public ContentAndroid SpecificAndroid { get; set; }
        public ContentiOS SpecificiOS { get; set; }
    }

    public class ContentAndroid
    {
        public string Sound { get; set; }
        public string ClickAction { get; set; }
        public string ChannelId { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
    }

    public class ContentiOS
    {
        public string Sound { get; set; }
        public string ClickAction { get; set; }
        public string SubTitle { get; set; }
        public LocalizedString SubTitleLocalized { get; set; }
        /// <summary>
        /// Nullable, so "no badge" stays distinct from a badge of 0.
        /// </summary>
        public int? Badge { get; set; }
        public string ThreadIdentifier { get; set; }
        public bool MutableContent { get; set; }
    }

    public class LocalizedString
    {
        public string Key { get; set; }
        /// <summary>
        /// Values go with Key as a list of strings.
        /// </summary>
        public List<string> Values { get; set; }
    }

    public class NotificationRequest
    {
        public bool DryRun { get; set; }
        public bool Background { get; set; }
        public RecipientFilter RecipientFilter { get; set; }
        public Dictionary<string, string> Data { get; set; }
        public Content Content { get; set; }
    }

    public class NotificationResponse
    {
        public int NumberOfDeviceTokensTotal { get; set; }
        public int NumberOfDeviceTokensiOS { get; set; }
        public int NumberOfDeviceTokensAndroid { get; set; }
        /// <summary>
        /// Device tokens the send reported as expired or unknown.
        /// </summary>
        public List<string> ExpiredOrUnknownDeviceTokens { get; set; }
    }

    public class RecipientFilter
    {
        public OperatingSystem OperatingSystem { get; set; }
        public RecipientFilterType Type { get; set; }
        public List<string> Values { get; set; }
    }
}
