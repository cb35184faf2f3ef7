/*
 * Extension methods that turn the favourite and notification flags into accessibility
 * descriptions: a true flag gives its translated text, and false gives an empty string rather than
 * null.
 */
using FENVOVEL.Models.Data;
using FENVOVEL.Resources;

namespace FENVOVEL.Utils.Helpers {
    public static class A11YHelper {
        /// <summary>Translate IsFavorite to a description</summary>
        public static string A11YTranslateIsFavorite (this bool isFavorite) {
            if (isFavorite)
                return Translations.A11Y_Favorite;
            return string.Empty;
        }

        /// <summary>Translate HasNotificationsEnabled to a description</summary>
        public static string A11YTranslateHasNotificationsEnabled (this bool hasNotificationsEnabled) {
            if (hasNotificationsEnabled)
                return Translations.A11Y_NotificationsEnabled;
            return string.Empty;
        }
    }
}
