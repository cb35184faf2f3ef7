namespace BraroNix.Notification.SendV2
{
    /// <summary>
    /// What the values of a <see cref="RecipientFilter"/> are.
    /// </summary>
    public enum RecipientFilterType
    {
        DeviceToken,
        Username,
        Topic
    }
}
