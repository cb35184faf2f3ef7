/*
 * Dark theme: supplies the colors BaseTheme requires and overrides most of its light-oriented
 * defaults. It declares no constructor, so the implicit parameterless one runs BaseTheme's
 * constructor, which loads the XAML and registers every value below. Many entries point to other
 * properties rather than literals, so one change spreads. For example, NewsItemBackgroundColor and
 * OfflineBarBackgroundColor both follow WorldMapButtonBackgroundColor and resolve to 003B62.
 */
namespace FENVOVEL.Resources.Styles;

public class ThemeDark : BaseTheme
{
    #region Colors

    public override Color PrimaryColor => Color.FromArgb("0069A0");
    public override Color SecondaryColor => Color.FromArgb("8FCAE7");
    public override Color AccentColor => Color.FromArgb("FF007BC7");
    
    public override Color InteractiveColor => Color.FromArgb("FF007DC2");
    public override Color InactiveColor => Color.FromArgb("FF696969");
    public override Color UnselectedTabColor => Color.FromArgb("FF999999");
    
    public override Color BackgroundColor => Color.FromArgb("FF000000");
    public override Color BlockBackgroundColor => Color.FromArgb("151515");
    public override Color BlockSelectedBackgroundColor => Color.FromArgb("FF212122");
    public override Color BorderColor => Color.FromArgb("FF212122");
    public override Color OverlayBackgroundColor => Color.FromArgb("B3000000");
    
    /// <summary>
    /// The navigation bar uses the block background and primary text colors, so it resolves to
    /// 151515 with E3E3E3 text.
    /// </summary>
    public override Color NavigationBarBackgroundColor => BlockBackgroundColor;
    public override Color NavigationBarTextColor => PrimaryTextColor;
    
    /// <summary>
    /// BarBackgroundColor also feeds DouaneBarColor below, so both share 2A2C31.
    /// </summary>
    public override Color BarBackgroundColor => Color.FromArgb("2A2C31");

    public override Color PrimaryTextColor => Color.FromArgb("E3E3E3");
    public override Color SecondaryTextColor => Color.FromArgb("B4B4B4");
    public override Color PlaceholderTextColor => Color.FromArgb("FF696969");
    public override Color LightTextColor => Color.FromArgb("E3E3E3");
    
    public override Color ChevronColor => Color.FromArgb("999999");

    public override Color ErrorBackgroundColor => Color.FromArgb("FF400D09");
    public override Color InfoBackgroundColor => Color.FromArgb("FF2B3D45");
    public override Color SuccessBackgroundColor => Color.FromArgb("FF112904");
    public override Color WarningBackgroundColor => Color.FromArgb("FF4D3705");

    public override Color WorldMapButtonBackgroundColor => Color.FromArgb("003B62");
    public override Color WorldMapButtonTextColor => Color.FromArgb("E6E6E6");
    /// <summary>
    /// Follows PrimaryTextColor, so the map icon matches the body text, E3E3E3.
    /// </summary>
    public override Color WorldMapIconColor => PrimaryTextColor;

    public override Color NewsItemBackgroundColor => WorldMapButtonBackgroundColor;
    public override Color OfflineBarBackgroundColor => WorldMapButtonBackgroundColor;
    /// <summary>
    /// The search bar takes the block background, 151515, instead of the base default.
    /// </summary>
    public override Color SearchbarBackgroundColor => BlockBackgroundColor;
    public override Color DouaneBarColor => BarBackgroundColor;

    public override Color SeperatorColor => Color.FromArgb("3A3A3A");
    public override Color ListViewGroupHeaderColor => Color.FromArgb("2A2C31");
    public override Color EmergencyInfoBackgroundColor => Color.FromArgb("151515");
    
    public override Color DestructiveColor => Color.FromArgb("A71106");
    
    public override Color SwipeButtonSecondaryColor => Color.FromArgb("01689B");
    
    public override Color ConversionButtonBorderColor => Color.FromArgb("E3E3E3");
    public override Color ConversionChevronColor => Color.FromArgb("007BCD");
    public override Color ConversionNoCurrencyColor => Color.FromArgb("4D3705");
    
    /// <summary>
    /// WhiteBackgroundColor is a light gray here, and ReceiptChangeNameColor below follows it, so
    /// that key also becomes E3E3E3.
    /// </summary>
    public override Color WhiteBackgroundColor => Color.FromArgb("E3E3E3");
    
    /// <summary>
    /// Both receipt text colors follow PrimaryTextColor, not the light defaults PrimaryColor and
    /// LightTextColor.
    /// </summary>
    public override Color ReceiptChangeNameTextColor => PrimaryTextColor;
    public override Color ReceiptDeleteTextColor => PrimaryTextColor;
    public override Color ReceiptChangeNameColor => WhiteBackgroundColor;
    
    /// <summary>
    /// These light backgrounds repeat the base default values, so the dark theme registers the same
    /// strings as the light one for these two keys.
    /// </summary>
    public override Color CountryBlockDataBzLightColor => Color.FromArgb("D9EBF7");
    public override Color CountryBlockDataDouaneLightColor => Color.FromArgb("D0EAE7");

    public override Color CountryBlockDataBzDarkColor => Color.FromArgb("10446E");

    /// <summary>
    /// Through BaseTheme, CountryBlockDataDouaneLightForegroundColor returns this color, so that
    /// key also becomes 349A87.
    /// </summary>
    public override Color CountryBlockDataDouaneDarkColor => Color.FromArgb("349A87");

    public override Color ListIconBzColor => Color.FromArgb("0888D7");

    public override Color ListIconDouaneColor => Color.FromArgb("76D2B6");
    
    /// <summary>
    /// The start-up page uses the block background instead of the base default, PrimaryColor.
    /// </summary>
    public override Color StartUpPageBackgroundColor => BlockBackgroundColor;

    public override Color SecondaryButtonTextColor => PrimaryTextColor;

    /// <summary>
    /// Repeats the base default, PrimaryColor, so the secondary button border resolves to 0069A0.
    /// </summary>
    public override Color SecondaryButtonBorderColor => PrimaryColor;
    #endregion
}
