/*
 * Supplies the dark palette as another BaseTheme subclass, overriding many more members than the
 * light theme, including world map, receipt and country block colours. Many values are aliases.
 * Text-coloured properties chain to PrimaryTextColor, and several surfaces chain to
 * BlockBackgroundColor, WorldMapButtonBackgroundColor or BarBackgroundColor, so changing one of
 * those moves every alias with it.
 */
using Xamarin.Forms;

namespace FENVOVEL.Resources.Styles
{
    public class ThemeDark : BaseTheme
    {
        public override Color PrimaryColor => Color.FromHex("0069A0");
        public override Color SecondaryColor => Color.FromHex("8FCAE7");
        public override Color AccentColor => Color.FromHex("FF007BC7");
        public override Color InteractiveColor => Color.FromHex("FF007DC2");
        public override Color InactiveColor => Color.FromHex("FF696969");
        public override Color UnselectedTabColor => Color.FromHex("FF999999");
        /// <summary>
        /// Uses a pure black page background, with blocks at 151515 and selected blocks and borders
        /// at 212122, drawn slightly lighter on top.
        /// </summary>
        public override Color BackgroundColor => Color.FromHex("FF000000");

        public override Color BlockBackgroundColor => Color.FromHex("151515");

        public override Color BlockSelectedBackgroundColor => Color.FromHex("FF212122");

        public override Color BorderColor => Color.FromHex("FF212122");

        /// <summary>
        /// Uses the same 70 percent black overlay as the light theme, with alpha B3.
        /// </summary>
        public override Color OverlayBackgroundColor => Color.FromHex("B3000000");

        public override Color NavigationBarBackgroundColor => BlockBackgroundColor;

        /// <summary>
        /// Follows PrimaryTextColor, so the navigation bar text is E3E3E3 on the 151515 bar
        /// background set above.
        /// </summary>
        public override Color NavigationBarTextColor => PrimaryTextColor;

        public override Color BarBackgroundColor => Color.FromHex("2A2C31");

        public override Color PrimaryTextColor => Color.FromHex("E3E3E3");

        public override Color SecondaryTextColor => Color.FromHex("B4B4B4");

        public override Color PlaceholderTextColor => Color.FromHex("FF696969");

        public override Color LightTextColor => Color.FromHex("E3E3E3");

        public override Color ChevronColor => Color.FromHex("999999");

        public override Color ErrorBackgroundColor => Color.FromHex("FF400D09");

        public override Color InfoBackgroundColor => Color.FromHex("FF2B3D45");

        public override Color SuccessBackgroundColor => Color.FromHex("FF112904");

        public override Color WarningBackgroundColor => Color.FromHex("FF4D3705");

        public override Color WorldMapButtonBackgroundColor => Color.FromHex("003B62");

        public override Color WorldMapButtonTextColor => Color.FromHex("E6E6E6");

        /// <summary>
        /// The icon, receipt text and secondary button text all resolve to E3E3E3 through
        /// PrimaryTextColor.
        /// </summary>
        public override Color WorldMapIconColor => PrimaryTextColor;

        public override Color NewsItemBackgroundColor => WorldMapButtonBackgroundColor;

        public override Color OfflineBarBackgroundColor => WorldMapButtonBackgroundColor;

        public override Color SearchbarBackgroundColor => BlockBackgroundColor;

        /// <summary>
        /// Resolves to 2A2C31 through BarBackgroundColor. ListViewGroupHeaderColor repeats that
        /// value as a literal, so the two must be edited together to stay matched.
        /// </summary>
        public override Color DouaneBarColor => BarBackgroundColor;

        public override Color SeperatorColor => Color.FromHex("3A3A3A");

        public override Color ListViewGroupHeaderColor => Color.FromHex("2A2C31");

        public override Color EmergencyInfoBackgroundColor => Color.FromHex("151515");

        public override Color DestructiveColor => Color.FromHex("A71106");

        public override Color SwipeButtonSecondaryColor => Color.FromHex("01689B");

        public override Color ConversionButtonBorderColor => Color.FromHex("E3E3E3");
        public override Color ConversionChevronColor => Color.FromHex("007BCD");
        /// <summary>
        /// This is the six-digit form of 4D3705, which WarningBackgroundColor writes with an FF
        /// alpha, and both forms are opaque.
        /// </summary>
        public override Color ConversionNoCurrencyColor => Color.FromHex("4D3705");

        /// <summary>
        /// This is light grey E3E3E3 in this theme, and ReceiptChangeNameColor below reuses it.
        /// </summary>
        public override Color WhiteBackgroundColor => Color.FromHex("E3E3E3");
        public override Color ReceiptChangeNameTextColor => PrimaryTextColor;
        public override Color ReceiptDeleteTextColor => PrimaryTextColor;
        public override Color ReceiptChangeNameColor => WhiteBackgroundColor;

        /// <summary>
        /// Both the light and dark country block variants are fixed literals, so neither follows
        /// the theme's primary or accent colours.
        /// </summary>
        public override Color CountryBlockDataBzLightColor => Color.FromHex("D9EBF7");
        public override Color CountryBlockDataDouaneLightColor => Color.FromHex("D0EAE7");
        public override Color CountryBlockDataBzDarkColor => Color.FromHex("10446E");
        public override Color CountryBlockDataDouaneDarkColor => Color.FromHex("349A87");
        public override Color ListIconBzColor => Color.FromHex("0888D7");
        public override Color ListIconDouaneColor => Color.FromHex("76D2B6");

        public override Color StartUpPageBackgroundColor => BlockBackgroundColor;

        public override Color SecondaryButtonTextColor => PrimaryTextColor;

        /// <summary>
        /// Borders secondary buttons with this class's PrimaryColor, 0069A0, where the light theme
        /// uses 8FCAE7.
        /// </summary>
        public override Color SecondaryButtonBorderColor => PrimaryColor;
    }
}
