/*
 * Supplies the light colour palette as a BaseTheme subclass, and any member not overridden here
 * falls back to BaseTheme. Each override either returns a fixed hex colour or reuses another
 * property of this class. Because the getters are expression-bodied, the Color is rebuilt on every
 * read.
 */
using Xamarin.Forms;

namespace FENVOVEL.Resources.Styles
{
    public class MyTheme : BaseTheme
    {
        public override Color PrimaryColor => Color.FromHex("007BCD");

        public override Color SecondaryColor => Color.FromHex("8FCAE7");

        public override Color SecondaryButtonBorderColor => Color.FromHex("8FCAE7");

        public override Color NavigationBarTextColor => Color.FromHex("FFFFFF");

        public override Color BackgroundColor => Color.FromHex("F1F2F4");

        public override Color PrimaryTextColor => Color.Black;

        public override Color AccentColor => Color.FromHex("069C85");

        public override Color InteractiveColor => Color.FromHex("01689B");

        /// <summary>
        /// Eight-digit hex is read alpha first, so the leading FF keeps this grey fully opaque,
        /// just as the six-digit values are.
        /// </summary>
        public override Color InactiveColor => Color.FromHex("FFC3C3C3");

        public override Color UnselectedTabColor => Color.FromHex("696969");

        /// <summary>
        /// Resolves through the override to 007BCD and follows any later change to PrimaryColor.
        /// </summary>
        public override Color NavigationBarBackgroundColor => PrimaryColor;

        public override Color BlockBackgroundColor => Color.FromHex("FFFFFFFF");

        public override Color BlockSelectedBackgroundColor => Color.FromHex("FFE6E6E6");

        public override Color BorderColor => Color.FromHex("FFE6E6E6");

        /// <summary>
        /// Alpha B3 is 179 of 255, so the overlay is about 70 percent opaque black.
        /// </summary>
        public override Color OverlayBackgroundColor => Color.FromHex("B3000000");

        public override Color SecondaryTextColor => Color.FromHex("FF535353");
        public override Color PlaceholderTextColor => Color.FromHex("FF696969");
        public override Color LightTextColor => Color.FromHex("FFFFFFFF");

        public override Color ErrorBackgroundColor => Color.FromHex("FFF9DFDD");

        public override Color InfoBackgroundColor => Color.FromHex("FFDDEFF8");

        public override Color SuccessBackgroundColor => Color.FromHex("FFE1EDDB");

        public override Color WarningBackgroundColor => Color.FromHex("FFFFF4DC");

        /// <summary>
        /// FromHex accepts the leading hash, so this equals 999999, and ConversionChevronColor
        /// below copies it.
        /// </summary>
        public override Color ChevronColor => Color.FromHex("#999999");
        public override Color ConversionChevronColor => ChevronColor;
    }
}
