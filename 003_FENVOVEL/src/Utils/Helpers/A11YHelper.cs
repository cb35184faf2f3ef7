/*
 * Turns accessibility flags into spoken fragments. Each helper returns its translated text when
 * the flag is true and an empty string otherwise, for callers such as A11YCountryConverter to join
 * into one label.
 */
using FENVOVEL.Resources;
using static FENVOVEL.Resources.Translations;

namespace FENVOVEL.Utils.Helpers
{
    public static class A11YHelper
    {
        public static string A11YTranslateIsFavorite(this bool isFavorite)
        {
            if (isFavorite)
                return A11Y_Favorite;
            else
                return string.Empty;
        }

        public static string A11YTranslateHasNotificationsEnabled(this bool hasNotificationsEnabled)
        {
            if (hasNotificationsEnabled)
                return A11Y_NotificationsEnabled;
            else
                return string.Empty;
        }
    }
}
