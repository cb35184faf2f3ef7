/*
 * Builds a resource dictionary of named colors for one visual theme. The constructor first loads
 * the XAML part, then reads each color property and adds its value under a string key equal to the
 * property name, so XAML can look it up by that key. Subclasses must supply the abstract colors
 * and may override the virtual defaults. A default that returns another property goes through
 * virtual dispatch, so overriding the source color also changes the derived one. Values are read
 * once, at construction, and the dictionary keeps what the properties returned then.
 */
using FENVOVEL.Elements;
using Shadow = Microsoft.Maui.Controls.Shadow;

namespace FENVOVEL.Resources.Styles;

public abstract partial class BaseTheme : ResourceDictionary
{
    /// <summary>
    /// The abstract colors have no base value, so every concrete theme must define each one before
    /// it can be constructed.
    /// </summary>
    public abstract Color PrimaryColor { get; }

    public abstract Color SecondaryColor { get; }

    public abstract Color AccentColor { get; }

    public abstract Color InteractiveColor { get; }

    public abstract Color InactiveColor { get; }

    public abstract Color UnselectedTabColor { get; }

    public abstract Color BackgroundColor { get; }

    public abstract Color BlockBackgroundColor { get; }

    public abstract Color BlockSelectedBackgroundColor { get; }

    public abstract Color BorderColor { get; }

    public abstract Color OverlayBackgroundColor { get; }

    public abstract Color NavigationBarBackgroundColor { get; }

    public abstract Color NavigationBarTextColor { get; }

    public abstract Color PrimaryTextColor { get; }

    public abstract Color SecondaryTextColor { get; }

    public abstract Color PlaceholderTextColor { get; }

    public abstract Color LightTextColor { get; }

    public abstract Color ErrorBackgroundColor { get; }

    public abstract Color InfoBackgroundColor { get; }

    public abstract Color SuccessBackgroundColor { get; }

    public abstract Color WarningBackgroundColor { get; }

    public abstract Color ChevronColor { get; }
    
    /// <summary>
    /// A six-digit string passed to Color.FromArgb gives an opaque color, and an eight-digit string
    /// puts the alpha byte first.
    /// </summary>
    public virtual Color WhiteBackgroundColor => Color.FromArgb("FFFFFFFF");
    
    public virtual Color SearchbarBackgroundColor => Color.FromArgb("007BCD");
    public virtual Color BarBackgroundColor => Color.FromArgb("E6E6E6");
    public virtual Color LoadingBarTextColor => Color.FromArgb("535353");
    
    /// <summary>
    /// Derived default: the group header takes whatever BackgroundColor the subclass returns unless
    /// the subclass overrides this property too.
    /// </summary>
    public virtual Color ListViewGroupHeaderColor => BackgroundColor;

    public virtual Color OfflineBarBackgroundColor => Color.FromArgb("DDEFF8");

    #region Accent Color Options

    /// <summary>
    /// These four colors are plain defaults that no theme shown here overrides, so both themes
    /// register the same values.
    /// </summary>
    public virtual Color CodeZeroColor => Color.FromArgb("7FEB00");

    public virtual Color CodeOneColor => Color.FromArgb("FFFF00"); //yellow

    public virtual Color CodeTwoColor => Color.FromArgb("FF9F00"); //orange peel

    public virtual Color CodeThreeColor => Color.FromArgb("FF0000"); //red

    public virtual Color LinkLabelColor => Color.FromArgb("007CC8");

    /// <summary>
    /// Like ListViewGroupHeaderColor, this follows the subclass's BackgroundColor; in the light
    /// theme both resolve to F1F2F4.
    /// </summary>
    public virtual Color SeperatorColor => BackgroundColor;

    public virtual Color NewsItemBackgroundColor => Color.FromArgb("DDEFF8");

    public virtual Color EmergencyInfoBackgroundColor => Color.FromArgb("FFFFFF");

    public virtual Color DouaneBarColor => Color.FromArgb("DDF1EC");
    
    public virtual Color WorldMapButtonBackgroundColor => Color.FromArgb("DDEFF8");
    
    public virtual Color WorldMapButtonTextColor => Color.FromArgb("01689B");
    
    public virtual Color WorldMapIconColor => Color.FromArgb("01689B");
    
    public virtual Color ConversionSecondaryTextColor => Color.FromArgb("666666");
    
    public virtual Color ConversionChevronColor => Color.FromArgb("B4B4B4");
    
    public virtual Color ConversionButtonBorderColor => Color.FromArgb("007BCD");
    
    public virtual Color ConversionNoCurrencyColor => Color.FromArgb("FFF5DD");
    
    /// <summary>
    /// Resolved through the subclass: in the light theme ReceiptChangeNameTextColor becomes 007BCD
    /// via PrimaryColor, while the dark theme overrides it to PrimaryTextColor.
    /// </summary>
    public virtual Color ReceiptChangeNameTextColor => PrimaryColor;
    public virtual Color ReceiptDeleteTextColor => LightTextColor;
    public virtual Color ReceiptChangeNameColor => PrimaryColor;
    
    public virtual Color DestructiveColor => Color.FromArgb("D52B1E");
    
    public virtual Color SwipeButtonSecondaryColor => Color.FromArgb("EFF7FC");
    
    #region BZ Forms colors

    public virtual Color CountryBlockDataBzLightColor => Color.FromArgb("D9EBF7");
    public virtual Color CountryBlockDataBzDarkColor => Color.FromArgb("00446F");
    
    public virtual Color CountryBlockDataBzLightForegroundColor => Color.FromArgb("007BC7");
    /// <summary>
    /// The dark foreground follows the light foreground, so a theme that overrides only the light
    /// foreground changes both keys.
    /// </summary>
    public virtual Color CountryBlockDataBzDarkForegroundColor => CountryBlockDataBzLightForegroundColor;

    #endregion
    
    #region Douane Forms colors

    public virtual Color CountryBlockDataDouaneLightColor => Color.FromArgb("D0EAE7");
    public virtual Color CountryBlockDataDouaneDarkColor => Color.FromArgb("069C85");
    
    /// <summary>
    /// The Douane light foreground reuses the Douane dark background; the dark theme overrides that
    /// background to 349A87, so this key becomes 349A87 there.
    /// </summary>
    public virtual Color CountryBlockDataDouaneLightForegroundColor => CountryBlockDataDouaneDarkColor;
    public virtual Color CountryBlockDataDouaneDarkForegroundColor => Color.FromArgb("94EAD0");

    #endregion

    #region List icon colors

    public virtual Color ListIconBzColor => Color.FromArgb("007BC7");
    public virtual Color ListIconDouaneColor => Color.FromArgb("069C85");

    #endregion

    #region Pagestyling

    /// <summary>
    /// Defaults to the theme's PrimaryColor; the dark theme replaces it with its block background.
    /// </summary>
    public virtual Color StartUpPageBackgroundColor => PrimaryColor;

    #endregion
    
    /// <summary>
    /// Both secondary-button defaults track PrimaryColor; a theme may override either one alone, as
    /// the light theme does for the border.
    /// </summary>
    public virtual Color SecondaryButtonTextColor => PrimaryColor;
    public virtual Color SecondaryButtonBorderColor => PrimaryColor; //same as ButtonTextColor; see secondary button style

    #endregion

    /// <summary>
    /// Calls virtual properties before any subclass constructor body runs. This works because the
    /// overrides shown compute their value directly. An override that read a field set in a
    /// subclass constructor would see that field's default value.
    /// </summary>
    protected BaseTheme()
    {
        // The XAML resources are loaded first, so the entries it defines are present before the
        // colors below are added.
        InitializeComponent();

        // Each key string must match the name XAML uses to look it up, and ResourceDictionary.Add
        // throws if a key is already present, including a key the XAML has already defined. A
        // color property can be looked up from XAML only after it is added here.
        Add("PrimaryColor", PrimaryColor);
        Add("SecondaryColor", SecondaryColor);

        Add("AccentColor", AccentColor);

        Add("InteractiveColor", InteractiveColor);
        Add("InactiveColor", InactiveColor);
        Add("UnselectedTabColor", UnselectedTabColor);

        Add("BackgroundColor", BackgroundColor);
        Add("BlockBackgroundColor", BlockBackgroundColor);
        Add("BlockSelectedBackgroundColor", BlockSelectedBackgroundColor);
        Add("BorderColor", BorderColor);
        Add("OverlayBackgroundColor", OverlayBackgroundColor);

        Add("NavigationBarBackgroundColor", NavigationBarBackgroundColor);
        Add("NavigationBarTextColor", NavigationBarTextColor);

        Add("PrimaryTextColor", PrimaryTextColor);
        Add("SecondaryTextColor", SecondaryTextColor);
        Add("PlaceholderTextColor", PlaceholderTextColor);
        Add("LightTextColor", LightTextColor);

        Add("ErrorBackgroundColor", ErrorBackgroundColor);
        Add("InfoBackgroundColor", InfoBackgroundColor);
        Add("SuccessBackgroundColor", SuccessBackgroundColor);
        Add("WarningBackgroundColor", WarningBackgroundColor);

        Add("ChevronColor", ChevronColor);

        Add("CodeZeroColor", CodeZeroColor);
        Add("CodeOneColor", CodeOneColor);
        Add("CodeTwoColor", CodeTwoColor);
        Add("CodeThreeColor", CodeThreeColor);

        Add("LinkLabelColor", LinkLabelColor);
        
        // The key keeps the property's spelling, so XAML must use the same spelling to find it.
        Add("SeperatorColor", SeperatorColor);
        
        Add("DestructiveColor", DestructiveColor);

        Add("LoadingBarTextColor", LoadingBarTextColor);
        Add("SwipeButtonSecondaryColor", SwipeButtonSecondaryColor);
        Add("EmergencyInfoBackgroundColor", EmergencyInfoBackgroundColor);
        
        Add("BarBackgroundColor", BarBackgroundColor);
        Add("OfflineBarBackgroundColor", OfflineBarBackgroundColor);
        
        Add("ConversionSecondaryTextColor", ConversionSecondaryTextColor);
        Add("ConversionChevronColor", ConversionChevronColor);

        Add("WorldMapButtonBackgroundColor", WorldMapButtonBackgroundColor);
        Add("WorldMapButtonTextColor", WorldMapButtonTextColor);
        Add("WorldMapIconColor", WorldMapIconColor);
        
        Add("ListViewGroupHeaderColor", ListViewGroupHeaderColor);
        
        Add("NewsItemBackgroundColor", NewsItemBackgroundColor);
        
        Add("SearchbarBackgroundColor", SearchbarBackgroundColor);
        
        Add("ConversionButtonBorderColor", ConversionButtonBorderColor);
        
        Add("WhiteBackgroundColor", WhiteBackgroundColor);
        
        Add("ReceiptChangeNameTextColor", ReceiptChangeNameTextColor);
        Add("ReceiptDeleteTextColor", ReceiptDeleteTextColor);
        Add("ReceiptChangeNameColor", ReceiptChangeNameColor);
        
        // The light and dark background and foreground keys for both form groups are registered as
        // separate entries, so XAML can pick each one by name.
        Add("CountryBlockDataBzLightColor", CountryBlockDataBzLightColor);
        Add("CountryBlockDataBzDarkColor", CountryBlockDataBzDarkColor);
        
        Add("CountryBlockDataBzLightForegroundColor", CountryBlockDataBzLightForegroundColor);
        Add("CountryBlockDataBzDarkForegroundColor", CountryBlockDataBzDarkForegroundColor);
        
        Add("CountryBlockDataDouaneLightColor", CountryBlockDataDouaneLightColor);
        Add("CountryBlockDataDouaneDarkColor", CountryBlockDataDouaneDarkColor);
        
        Add("CountryBlockDataDouaneLightForegroundColor", CountryBlockDataDouaneLightForegroundColor);
        Add("CountryBlockDataDouaneDarkForegroundColor", CountryBlockDataDouaneDarkForegroundColor);

        Add("ListIconBzColor", ListIconBzColor);
        Add("ListIconDouaneColor", ListIconDouaneColor);
        
        Add("StartUpPageBackgroundColor", StartUpPageBackgroundColor);
        
        Add("SecondaryButtonTextColor", SecondaryButtonTextColor);
        Add("SecondaryButtonBorderColor", SecondaryButtonBorderColor);
        
        Add("ConversionNoCurrencyColor", ConversionNoCurrencyColor);
    }
}
