/*
 * Carries what one content block tile shows: a title and subtitle, background and image foreground
 * colors in light and dark pairs, an image URL, and the command to run when tapped.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace FENVOVEL.Models.DataTemplate
{
    public partial class BzContentBlockData 
    {
        /// <summary>
        /// The eight arguments are copied one to one into properties, with no checks or defaults,
        /// so null text, a null image URL or a null command stay null.
        /// </summary>
        public BzContentBlockData(string title, string subTitle, Color lightBackgroundColor, Color darkBackgroundColor, string imageUrl, Color imageForegroundLightColor, Color imageForegroundDarkColor, ICommand command)
        {
            Title = title;
            SubTitle = subTitle;
            LightBackgroundColor = lightBackgroundColor;
            DarkBackgroundColor = darkBackgroundColor;
            ImageUrl = imageUrl;
            ImageForegroundLightColor = imageForegroundLightColor;
            ImageForegroundDarkColor = imageForegroundDarkColor;
            Command = command;
        }

        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string ImageUrl { get; set; }

        public ICommand Command { get; set; }

    }
}
