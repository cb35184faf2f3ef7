namespace FENVOVEL.Constants;

/// <summary>
/// Settings which can be changed in the More page
/// </summary>
public static class LastChangedConstants
{
    /// <summary>
    /// Last time when the application's favorites were changed
    /// </summary>
    public static DateTime? FavoriteLastChanged { get; set; } = null;

    /// <summary>
    /// Last time when the notification's list were changed
    /// </summary>
    public static DateTime? NotificationsLastChanged { get; set; } = null;

    /// <summary>
    /// Last time when the kassabon list were changed
    /// </summary>
    public static DateTime? ReceiptsLastChanged { get; set; } = null;

    /// <summary>
    /// A new kassabon was added
    /// </summary>
    public static bool AddedReceipt { get; set; } = false;

    /// <summary>
    /// The name of a newly added kassabon
    /// </summary>
    public static string AddedReceiptName { get; set; }
}
