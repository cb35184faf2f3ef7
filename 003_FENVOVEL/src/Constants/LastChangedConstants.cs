/*
 * Process-wide mutable static state recording when favorites, notifications and receipts last
 * changed. It also holds whether a receipt was added, and its name.
 */
using System;

namespace FENVOVEL.Constants
{
    public static class LastChangedConstants
    {
        public static DateTime? FavoriteLastChanged { get; set; }
        public static DateTime? NotificationsLastChanged { get; set; }
        public static DateTime? ReceiptsLastChanged { get; set; }
        public static bool AddedReceipt { get; set; }
        public static string AddedReceiptName { get; set; }
    }
}
