/*
 * Groups a title, subtitle, image URL, placeholder value and command into one object; the
 * constructor fills all five, and each stays writable afterwards.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Models.DataTemplate
{
    public class CountryContentBlockData
    {
        /// <summary>
        /// Stores each argument exactly as given, with no null or empty checks.
        /// </summary>
        public CountryContentBlockData(string title, string subTitle, string imageUrl, string imagePlaceholder,
            ICommand command)
        {
            Title = title;
            SubTitle = subTitle;
            ImageUrl = imageUrl;
            ImagePlaceholder = imagePlaceholder;
            Command = command;
        }

        public String Title { get; set; }
        public String SubTitle { get; set; }
        public String ImageUrl { get; set; }
        public String ImagePlaceholder { get; set; }
        public ICommand Command { get; set; }
    }
}
