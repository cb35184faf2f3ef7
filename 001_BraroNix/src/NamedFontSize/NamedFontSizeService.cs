using Microsoft.Maui.Controls;

namespace BraroNix.NamedFontSize
{
    public static class NamedFontSizeService
    {
        private static float _fontScale;

        private static bool GetFontAutoScalingEnabled() => false;

        private static double GetFontSizeSmall() => 12f * _fontScale;

        private static double GetFontSizeMedium() => 14f * _fontScale;

        private static double GetFontSizeBody() => 16f * _fontScale;

        private static double GetFontSizeLarge() => 22f * _fontScale;

        /// <summary>
        /// Call this method in OnStart of your MAUI app when font scaling is active.
        /// Make sure this method is being called AFTER the initial font scale is established.
        /// In general the OnStart method should be a fine location for this.
        /// If the font scale of the Android operating system has changed, this method updates both the Computed Font Sizes and the dynamic Font Sizes.
        /// </summary>
        public static void InitializeOrUpdate()
        {
#if ANDROID
            var fontScale = Android.Content.Res.Resources.System!.Configuration!.FontScale;
            if (fontScale != _fontScale)
            {
                _fontScale = fontScale;
                UpdateFontSizeDynamicResources();
            }
#endif
        }

        /// <summary>
        /// Indicates whether automatic font scaling is enabled.
        /// </summary>
        public static bool FontAutoScalingEnabled => GetFontAutoScalingEnabled();
        public static double FontSizeSmall => GetFontSizeSmall();
        public static double FontSizeMedium => GetFontSizeMedium();
        public static double FontSizeBody => GetFontSizeBody();
        public static double FontSizeLarge => GetFontSizeLarge();

        private static void UpdateFontSizeDynamicResources()
        {
            ArgumentNullException.ThrowIfNull(Application.Current);
            Application.Current.Resources[nameof(FontAutoScalingEnabled)] = FontAutoScalingEnabled;
            Application.Current.Resources[nameof(FontSizeSmall)] = FontSizeSmall;
            Application.Current.Resources[nameof(FontSizeMedium)] = FontSizeMedium;
            Application.Current.Resources[nameof(FontSizeBody)] = FontSizeBody;
            Application.Current.Resources[nameof(FontSizeLarge)] = FontSizeLarge;
        }
    }
}
