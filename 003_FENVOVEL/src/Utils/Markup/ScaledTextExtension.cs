using System;
using FENVOVEL.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Utils.Markup
{
    /// <summary>
    /// Extension to use a different font size value if Voice Over (arrow up/down, 2 fingers 2 down) 
    /// is active and has enabled scaled font size. 
    /// Example of use: <label Text="" FontSize="{Utils:ScaledText ValueWhenDefault=12, ValueWhenScaled=20}" />
    /// 
    /// Keep in mind if the Voice Over is scaling the different to the selected Accessibility font scale on the device. 
    /// For the default (normal) Accessibility font scale this is a x1.6 multiplier
    /// </summary>
    public abstract class AbstractScaledTextExtension<T> : IMarkupExtension
    {
        public virtual T ValueWhenDefault { get; set; }
        public virtual T ValueWhenScaled { get; set; }

        /// <summary>
        /// Resolved once when the XAML loads, so a later change to text scaling does not update
        /// values already applied.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // This cast throws if no accessibility service is registered.
            var useScaleText = ((IA11yService) App.Services.GetService(typeof(IA11yService))).IsTextScaled;

            return useScaleText ? ValueWhenScaled : ValueWhenDefault;
        }
    }

    public class ScaledTextExtension :  AbstractScaledTextExtension<double>
    {
        /// <summary>
        /// The converter lets XAML use named sizes such as "Large" as well as plain numbers.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public override double ValueWhenDefault { get; set; }

        [TypeConverter(typeof(FontSizeConverter))]
        public override double ValueWhenScaled { get; set; }
    }
}
