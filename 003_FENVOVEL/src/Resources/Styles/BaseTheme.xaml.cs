/*
 * Builds a Xamarin.Forms resource dictionary of theme colors that concrete subclasses can adjust
 * by overriding the virtual color properties. Each property returns a fixed hex color or reuses
 * another color property, so overriding one base color such as PrimaryColor or BackgroundColor
 * also changes every property defined in terms of it. The protected constructor first loads the
 * XAML half of the partial class, then stores the current value of each registered property under
 * a string key equal to its name. Those stored values are what XAML lookups by key see, and they
 * are captured once, when the theme is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Resources.Styles
{
    public abstract partial class BaseTheme : ResourceDictionary
    {
        /// <summary>
        /// Color.FromHex takes either six digits (RRGGBB) or eight with alpha first (AARRGGBB), so
        /// "FFFFFFFF" is opaque white, the same color as the six-digit "FFFFFF" used for
        /// EmergencyInfoBackgroundColor.
        /// </summary>
        public virtual Color WhiteBackgroundColor => Color.FromHex("FFFFFFFF");
        public virtual Color SearchbarBackgroundColor => Color.FromHex("007BCD");
        public virtual Color BarBackgroundColor => Color.FromHex("E6E6E6");
        public virtual Color LoadingBarTextColor => Color.FromHex("535353");
        /// <summary>
        /// This and SeperatorColor reuse BackgroundColor at the moment they are read, so a subclass
        /// that overrides only BackgroundColor changes both unless it overrides them too.
        /// </summary>
        public virtual Color ListViewGroupHeaderColor => BackgroundColor;
        public virtual Color OfflineBarBackgroundColor => Color.FromHex("DDEFF8");
        public virtual Color CodeZeroColor => Color.FromHex("7FEB00");
        public virtual Color CodeOneColor => Color.FromHex("FFFF00");
        public virtual Color CodeTwoColor => Color.FromHex("FF9F00");
        public virtual Color CodeThreeColor => Color.FromHex("FF0000");
        public virtual Color LinkLabelColor => Color.FromHex("007CC8");
        public virtual Color SeperatorColor => BackgroundColor;
        public virtual Color CarouselBackgroundColor => Color.FromHex("EEF7FB");
        public virtual Color NewsItemBackgroundColor => Color.FromHex("DDEFF8");
        public virtual Color EmergencyInfoBackgroundColor => Color.FromHex("FFFFFF");
        public virtual Color DouaneBarColor => Color.FromHex("DDF1EC");
        public virtual Color WorldMapButtonBackgroundColor => Color.FromHex("DDEFF8");
        public virtual Color WorldMapButtonTextColor => Color.FromHex("01689B");
        public virtual Color WorldMapIconColor => Color.FromHex("01689B");
        public virtual Color ConversionSecondaryTextColor => Color.FromHex("666666");
        public virtual Color ConversionChevronColor => Color.FromHex("B4B4B4");
        public virtual Color ConversionButtonBorderColor => Color.FromHex("007BCD");
        public virtual Color ConversionNoCurrencyColor => Color.FromHex("FFF5DD");
        /// <summary>
        /// Both receipt name colors and the start-up and secondary button colors below follow
        /// PrimaryColor, so one override of PrimaryColor recolors all of them together.
        /// </summary>
        public virtual Color ReceiptChangeNameTextColor => PrimaryColor;
        public virtual Color ReceiptDeleteTextColor => LightTextColor;
        public virtual Color ReceiptChangeNameColor => PrimaryColor;
        public virtual Color DestructiveColor => Color.FromHex("D52B1E");
        public virtual Color SwipeButtonSecondaryColor => Color.FromHex("EFF7FC");
        public virtual Color CountryBlockDataBzLightColor => Color.FromHex("D9EBF7");
        public virtual Color CountryBlockDataBzDarkColor => Color.FromHex("00446F");
        public virtual Color CountryBlockDataBzLightForegroundColor => Color.FromHex("007BC7");
        /// <summary>
        /// With no overrides this resolves to "007BC7", the light foreground value, so the light
        /// and dark variants share a foreground until one of them is overridden.
        /// </summary>
        public virtual Color CountryBlockDataBzDarkForegroundColor => CountryBlockDataBzLightForegroundColor;
        public virtual Color CountryBlockDataDouaneLightColor => Color.FromHex("D0EAE7");
        public virtual Color CountryBlockDataDouaneDarkColor => Color.FromHex("069C85");
        /// <summary>
        /// The light Douane foreground reuses the dark background, so by default it resolves to
        /// "069C85", the same value as ListIconDouaneColor.
        /// </summary>
        public virtual Color CountryBlockDataDouaneLightForegroundColor => CountryBlockDataDouaneDarkColor;
        public virtual Color CountryBlockDataDouaneDarkForegroundColor => Color.FromHex("94EAD0");

        public virtual Color ListIconBzColor => Color.FromHex("007BC7");
        public virtual Color ListIconDouaneColor => Color.FromHex("069C85");

        public virtual Color StartUpPageBackgroundColor => PrimaryColor;
        public virtual Color SecondaryButtonTextColor => PrimaryColor;
        public virtual Color SecondaryButtonBorderColor => PrimaryColor;


        /// <summary>
        /// Protected because the class is abstract; a subclass constructor calls it before running
        /// its own body.
        /// </summary>
        protected BaseTheme()
        {
            // Loads the XAML-defined part of the dictionary first, so those entries exist before
            // the color keys are added after it. ResourceDictionary.Add throws ArgumentException
            // for a key that is already present, so the XAML must not define any of the keys added
            // below.
            InitializeComponent();
            // These calls read virtual properties inside the base constructor, so a subclass
            // override runs before that subclass's constructor body. An override that depends on
            // state set in that body would see default values here. Each Add stores the value
            // computed now; later changes to whatever an override reads do not update the
            // dictionary.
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

            // The keys repeat the property names exactly, so a renamed property still registers
            // under its old key unless the string is changed to match.
            Add("ChevronColor", ChevronColor);
            Add("CodeZeroColor", CodeZeroColor);
            Add("CodeOneColor", CodeOneColor);
            Add("CodeTwoColor", CodeTwoColor);
            Add("CodeThreeColor", CodeThreeColor);
            Add("LinkLabelColor", LinkLabelColor);
            Add("SeperatorColor", SeperatorColor);
            Add("DestructiveColor", DestructiveColor);
            Add("CarouselBackgroundColor", CarouselBackgroundColor);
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
            // Stored as the BackgroundColor value in effect during construction, the same value
            // registered under "BackgroundColor" above.
            Add("ListViewGroupHeaderColor", ListViewGroupHeaderColor);
            Add("NewsItemBackgroundColor", NewsItemBackgroundColor);
            Add("SearchbarBackgroundColor", SearchbarBackgroundColor);
            Add("ConversionButtonBorderColor", ConversionButtonBorderColor);
            Add("WhiteBackgroundColor", WhiteBackgroundColor);
            Add("ReceiptChangeNameTextColor", ReceiptChangeNameTextColor);
            Add("ReceiptDeleteTextColor", ReceiptDeleteTextColor);
            Add("ReceiptChangeNameColor", ReceiptChangeNameColor);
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
            // ConversionNoCurrencyColor is registered last, after the list and button colors. Any
            // key string added here must be unique across the whole dictionary, or Add throws
            // while the theme is being constructed.
            Add("ConversionNoCurrencyColor", ConversionNoCurrencyColor);
        }
    }
}
