/*
 * Light theme: supplies the colors BaseTheme requires and replaces a few of its defaults, while
 * all dictionary registration happens in the inherited constructor. Defaults it leaves alone, such
 * as the world map and country block colors, keep the base values.
 */
using Color = Microsoft.Maui.Graphics.Color;

namespace FENVOVEL.Resources.Styles;

public class MyTheme : BaseTheme
{
    /// <summary>
    /// Several base defaults derive from PrimaryColor, so NavigationBarBackgroundColor,
    /// StartUpPageBackgroundColor and SecondaryButtonTextColor all resolve to 007BCD here.
    /// </summary>
    public override Color PrimaryColor => Color.FromArgb("007BCD");

    public override Color SecondaryColor => Color.FromArgb("8FCAE7");
    
    /// <summary>
    /// This is a literal rather than a reference to SecondaryColor, so changing SecondaryColor
    /// leaves this border color as it is.
    /// </summary>
    public override Color SecondaryButtonBorderColor => Color.FromArgb("8FCAE7");
    
    public override Color NavigationBarTextColor => Color.FromArgb("FFFFFF");

    #region Body Colors

    public override Color BackgroundColor => Color.FromArgb("F1F2F4");

    public override Color PrimaryTextColor => Colors.Black;

    #endregion

    #region Accent Color Options

    public override Color AccentColor => Color.FromArgb("069C85");

    public override Color InteractiveColor => Color.FromArgb("01689B");

    public override Color InactiveColor => Color.FromArgb("FFC3C3C3");

    public override Color UnselectedTabColor => Color.FromArgb("696969");

    /// <summary>
    /// Ties the navigation bar to PrimaryColor, so the two change together.
    /// </summary>
    public override Color NavigationBarBackgroundColor => PrimaryColor;

    public override Color BlockBackgroundColor => Color.FromArgb("FFFFFFFF");

    public override Color BlockSelectedBackgroundColor => Color.FromArgb("FFE6E6E6");

    public override Color BorderColor => Color.FromArgb("FFE6E6E6");

    public override Color OverlayBackgroundColor => Color.FromArgb("B3000000");

    public override Color SecondaryTextColor => Color.FromArgb("FF535353");

    public override Color PlaceholderTextColor => Color.FromArgb("FF696969");

    public override Color LightTextColor => Color.FromArgb("FFFFFFFF");

    public override Color ErrorBackgroundColor => Color.FromArgb("FFF9DFDD");

    public override Color InfoBackgroundColor => Color.FromArgb("FFDDEFF8");

    public override Color SuccessBackgroundColor => Color.FromArgb("FFE1EDDB");

    public override Color WarningBackgroundColor => Color.FromArgb("FFFFF4DC");

    public override Color ChevronColor => Color.FromArgb("#999999");

    /// <summary>
    /// Follows ChevronColor, so the conversion chevron matches the general chevron.
    /// </summary>
    public override Color ConversionChevronColor => ChevronColor;

    #endregion

#nullable enable
    /// <summary>
    /// Empty: BaseTheme's constructor loads the XAML and registers the colors.
    /// </summary>
    public MyTheme()
    {
    }
#nullable restore
}
