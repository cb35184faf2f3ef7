/*
 * Supplies three concrete colour palettes for the BaseTheme contract: light blue, light green and
 * light red. Each class overrides the same set of colour properties. The three differ only in
 * PrimaryColor and, for the red theme, NavigationBarTextColor; every other value is identical in
 * all three. Every getter builds a new Color on each read instead of caching one. Colours are
 * eight-digit hex strings, which Color.FromHex reads alpha first, so the leading FF makes each
 * colour fully opaque. The navigation bar properties are not literals; they read other properties
 * of the same theme.
 */
using BraroNix;
using Xamarin.Forms;

namespace FENVOVEL.Resources.Styles
{
    /// <summary>
    /// Class <see cref="ThemeLightBlue"/>.
    /// Implements the <see cref="FENVOVEL.BaseTheme" />
    /// </summary>
    /// <seealso cref="FENVOVEL.BaseTheme" />
    public class ThemeLightBlue : BaseTheme
    {
        /// <summary>
        /// Blue theme's base colour; NavigationBarBackgroundColor reads it, so changing it here
        /// also recolours the navigation bar.
        /// </summary>
        public override Color PrimaryColor
        {
            // FF is the alpha byte, so this is opaque; a lower first pair such as 80 would make
            // the colour about half transparent.
            get => Color.FromHex("FF8FCAE7"); // Blauw		    #8FCAE7
        }

        public override Color AccentColor
        {
            // Accent, interactive, inactive and unselected-tab colours are shared unchanged by all
            // three themes.
            get => Color.FromHex("FF007BC7"); // Korporaat blauw	#007BC7
        }

        public override Color InteractiveColor
        {
            get => Color.FromHex("FF01689B"); // Felblauw	        #01689B
        }

        public override Color InactiveColor
        {
            get => Color.FromHex("FFC3C3C3"); // Grijs	        #C3C3C3
        }

        public override Color UnselectedTabColor
        {
            get => Color.FromHex("FF999999"); // Grijs blauw      #999999
        }

        public override Color BackgroundColor
        {
            get => Color.FromHex("FFEDEDED"); // Grijs            #EDEDED
        }

        public override Color BlockBackgroundColor
        {
            get => Color.FromHex("FFFFFFFF"); // Wit	            #FFFFFF
        }

        /// <summary>
        /// Uses the same grey as BorderColor, so a selected block has the same fill as the borders
        /// around blocks.
        /// </summary>
        public override Color BlockSelectedBackgroundColor
        {
            get => Color.FromHex("FFE6E6E6"); // Grijs            #E6E6E6
        }

        public override Color BorderColor
        {
            get => Color.FromHex("FFE6E6E6"); // Grijs            #E6E6E6
        }

        public override Color OverlayBackgroundColor
        {
            // Integer overload on a 0 to 255 scale: black at alpha 179, about 70% opacity (179 /
            // 255 ≈ 0.70), so content behind the overlay stays faintly visible.
            get => Color.FromRgba(0, 0, 0, 179);
        }

        public override Color NavigationBarBackgroundColor
        {
            // Read through the virtual PrimaryColor, so the bar always takes this theme's primary
            // colour, here the light blue.
            get => PrimaryColor;
        }

        public override Color NavigationBarTextColor
        {
            // The blue theme puts black PrimaryTextColor text on its light blue bar.
            get => PrimaryTextColor;
        }

        public override Color PrimaryTextColor
        {
            get => Color.FromHex("FF000000"); // Zwart	        #000000
        }

        public override Color SecondaryTextColor
        {
            get => Color.FromHex("FF535353"); // Grijs  	        #535353
        }

        public override Color PlaceholderTextColor
        {
            get => Color.FromHex("FF696969"); // Grijs	        #696969
        }

        /// <summary>
        /// White; the red theme uses it for navigation bar text.
        /// </summary>
        public override Color LightTextColor
        {
            get => Color.FromHex("FFFFFFFF"); // Wit               #FFFFFF
        }

        /// <summary>
        /// The four status backgrounds (error, info, success, warning) are pale tints with every
        /// channel high; for example F9DFDD is 249, 223, 221 in RGB.
        /// </summary>
        public override Color ErrorBackgroundColor
        {
            get => Color.FromHex("FFF9DFDD"); // Rood             #F9DFDD
        }

        public override Color InfoBackgroundColor
        {
            get => Color.FromHex("FFDDEFF8"); // Blauw            #DDEFF8
        }

        public override Color SuccessBackgroundColor
        {
            get => Color.FromHex("FFE1EDDB"); // Groen            #E1EDDB
        }

        public override Color WarningBackgroundColor
        {
            get => Color.FromHex("FFFFF4DC"); // Geel	        #FFF4DC
        }
    }

    /// <summary>
    /// Class <see cref="ThemeLightGreen"/>.
    /// Implements the <see cref="FENVOVEL.BaseTheme" />
    /// </summary>
    /// <seealso cref="FENVOVEL.BaseTheme" />
    public class ThemeLightGreen : BaseTheme
    {
        /// <summary>
        /// Green theme's base colour, and the only colour value that differs from the blue theme.
        /// </summary>
        public override Color PrimaryColor
        {
            get => Color.FromHex("FF76D2B6"); // Groen		    #76D2B6
        }

        public override Color AccentColor
        {
            get => Color.FromHex("FF007BC7"); // Korporaat blauw	#007BC7
        }

        public override Color InteractiveColor
        {
            get => Color.FromHex("FF01689B"); // Felblauw	        #01689B
        }

        public override Color InactiveColor
        {
            get => Color.FromHex("FFC3C3C3"); // Grijs	        #C3C3C3
        }

        public override Color UnselectedTabColor
        {
            get => Color.FromHex("FF999999"); // Grijs blauw      #999999
        }

        public override Color BackgroundColor
        {
            get => Color.FromHex("FFEDEDED"); // Grijs            #EDEDED
        }

        public override Color BlockBackgroundColor
        {
            get => Color.FromHex("FFFFFFFF"); // Wit	            #FFFFFF
        }

        public override Color BlockSelectedBackgroundColor
        {
            get => Color.FromHex("FFE6E6E6"); // Grijs            #E6E6E6
        }

        public override Color BorderColor
        {
            get => Color.FromHex("FFE6E6E6"); // Grijs            #E6E6E6
        }

        public override Color OverlayBackgroundColor
        {
            get => Color.FromRgba(0, 0, 0, 179);
        }

        public override Color NavigationBarBackgroundColor
        {
            // Follows the green PrimaryColor above.
            get => PrimaryColor;
        }

        public override Color NavigationBarTextColor
        {
            // Black text on the green bar, as in the blue theme.
            get => PrimaryTextColor;
        }

        public override Color PrimaryTextColor
        {
            get => Color.FromHex("FF000000"); // Zwart	        #000000
        }

        public override Color SecondaryTextColor
        {
            get => Color.FromHex("FF535353"); // Grijs  	        #535353
        }

        public override Color PlaceholderTextColor
        {
            get => Color.FromHex("FF696969"); // Grijs	        #696969
        }

        public override Color LightTextColor
        {
            get => Color.FromHex("FFFFFFFF"); // Wit               #FFFFFF
        }

        public override Color ErrorBackgroundColor
        {
            get => Color.FromHex("FFF9DFDD"); // Rood             #F9DFDD
        }

        public override Color InfoBackgroundColor
        {
            get => Color.FromHex("FFDDEFF8"); // Blauw            #DDEFF8
        }

        public override Color SuccessBackgroundColor
        {
            get => Color.FromHex("FFE1EDDB"); // Groen            #E1EDDB
        }

        public override Color WarningBackgroundColor
        {
            get => Color.FromHex("FFFFF4DC"); // Geel	        #FFF4DC
        }
    }
    /// <summary>
    /// Class <see cref="ThemeLightRed"/>.
    /// Implements the <see cref="FENVOVEL.BaseTheme" />
    /// </summary>
    /// <seealso cref="FENVOVEL.BaseTheme" />
    public class ThemeLightRed : BaseTheme
    {
        /// <summary>
        /// Red theme's base colour; in RGB D52B1E is 213, 43, 30, a saturated dark red.
        /// </summary>
        public override Color PrimaryColor
        {
            get => Color.FromHex("FFD52B1E"); // Rood		    #D52B1E
        }

        public override Color AccentColor
        {
            get => Color.FromHex("FF007BC7"); // Korporaat blauw	#007BC7
        }

        public override Color InteractiveColor
        {
            get => Color.FromHex("FF01689B"); // Felblauw	        #01689B
        }

        public override Color InactiveColor
        {
            get => Color.FromHex("FFC3C3C3"); // Grijs	        #C3C3C3
        }

        public override Color UnselectedTabColor
        {
            get => Color.FromHex("FF999999"); // Grijs blauw      #999999
        }

        public override Color BackgroundColor
        {
            get => Color.FromHex("FFEDEDED"); // Grijs            #EDEDED
        }

        public override Color BlockBackgroundColor
        {
            get => Color.FromHex("FFFFFFFF"); // Wit	            #FFFFFF
        }
        
        public override Color BlockSelectedBackgroundColor
        {
            get => Color.FromHex("FFE6E6E6"); // Grijs            #E6E6E6
        }

        public override Color BorderColor
        {
            get => Color.FromHex("FFE6E6E6"); // Grijs            #E6E6E6
        }

        public override Color OverlayBackgroundColor
        {
            // Same 70% black overlay as the other two themes.
            get => Color.FromRgba(0, 0, 0, 179);
        }

        public override Color NavigationBarBackgroundColor
        {
            // Follows the red PrimaryColor above.
            get => PrimaryColor;
        }

        public override Color NavigationBarTextColor
        {
            // Unlike the blue and green themes, this theme puts white LightTextColor text on the
            // navigation bar instead of black PrimaryTextColor.
            get => LightTextColor;
        }

        public override Color PrimaryTextColor
        {
            get => Color.FromHex("FF000000"); // Zwart	        #000000
        }

        public override Color SecondaryTextColor
        {
            get => Color.FromHex("FF535353"); // Grijs  	        #535353
        }

        public override Color PlaceholderTextColor
        {
            get => Color.FromHex("FF696969"); // Grijs	        #696969
        }

        public override Color LightTextColor
        {
            get => Color.FromHex("FFFFFFFF"); // Wit               #FFFFFF
        }

        public override Color ErrorBackgroundColor
        {
            get => Color.FromHex("FFF9DFDD"); // Rood             #F9DFDD
        }

        public override Color InfoBackgroundColor
        {
            get => Color.FromHex("FFDDEFF8"); // Blauw            #DDEFF8
        }

        public override Color SuccessBackgroundColor
        {
            get => Color.FromHex("FFE1EDDB"); // Groen            #E1EDDB
        }

        public override Color WarningBackgroundColor
        {
            get => Color.FromHex("FFFFF4DC"); // Geel	        #FFF4DC
        }
    }
}
