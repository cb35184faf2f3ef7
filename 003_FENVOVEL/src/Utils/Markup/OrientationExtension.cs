using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Utils.Markup
{
    /// <summary>
    /// XAML markup extension that picks the Landscape or Portrait value and updates the target
    /// property when the display orientation changes.
    /// </summary>
    public abstract class OrientationExtension<T> : IMarkupExtension
    {
		public T Landscape { get; set; }
		public T Portrait { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (serviceProvider.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget provideValueTarget)
            {
                // This only subscribes when the target is a bindable property. Otherwise the value
                // is fixed at load. The handler holds the target weakly and removes itself once the
                // target has been collected.
                if (provideValueTarget.TargetObject is BindableObject targetObject && provideValueTarget.TargetProperty is BindableProperty targetProperty)
                {
                    var weakTarget = new WeakReference<BindableObject>(targetObject);
                    EventHandler<DisplayInfoChangedEventArgs> handler = null;
                    handler = (s, e) =>
                    {
                        if (!weakTarget.TryGetTarget(out var target))
                        {
                            DeviceDisplay.MainDisplayInfoChanged -= handler;
                            return;
                        }
                        var value = GetValue();
                        // Display info can change off the UI thread, and SetValue is called
                        // directly here.
                        target.SetValue(targetProperty, value);
                    };
                    DeviceDisplay.MainDisplayInfoChanged += handler;
                }
            }

            return GetValue();
        }

		protected virtual T GetValue()
		{
			return DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape ? Landscape : Portrait;
		}
    }

	public class ThicknessOrientationExtension : OrientationExtension<Thickness>
    {

    }

    public class BooleanOrientationExtension : OrientationExtension<bool> 
    {

        /// <summary>
        /// If set, indicates that this value is only true on the tablet in landscape.
        /// Just like the regular Landscape property, this will be overridden to false/true if the Portrait value is on the landscape orientation (or vice versa)
        /// </summary>
        public bool? LandscapeTablet { get; set; }

        /// <summary>
        /// If set, indicates that this value is only true on the tablet in portrait.
        /// Just like the regular Portrait property, this will be overridden to false/true if the Portrait value is on the landscape orientation (or vice versa)
        /// </summary>
        public bool? PortraitTablet { get; set; }

        /// <summary>
        /// On tablets the tablet-specific values replace Landscape and Portrait themselves, so
        /// after the first call the phone values are lost for this instance.
        /// </summary>
        protected override bool GetValue()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                Landscape = LandscapeTablet ?? Landscape;
                Portrait = PortraitTablet ?? Portrait;
            }

            return base.GetValue();
        }
	}

	public class DoubleOrientationExtension : OrientationExtension<double> 
    {
        /// <summary>
        /// If set, indicates that this value is only true on the tablet in landscape.
        /// Just like the regular Landscape property, this will be overridden to false/true if the Portrait value is on the landscape orientation (or vice versa)
        /// </summary>
        public double? LandscapeTablet { get; set; }

        /// <summary>
        /// If set, indicates that this value is only true on the tablet in portrait.
        /// Just like the regular Portrait property, this will be overridden to false/true if the Portrait value is on the landscape orientation (or vice versa)
        /// </summary>
        public double? PortraitTablet { get; set; }

        /// <summary>
        /// Same tablet override as the boolean version: the base properties are overwritten, not
        /// just read.
        /// </summary>
        protected override double GetValue()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                Landscape = LandscapeTablet ?? Landscape;
                Portrait = PortraitTablet ?? Portrait;
            }

            return base.GetValue();
        }
    }

    public class StringOrientationExtension : OrientationExtension<string>
    {

    }

    public class LayoutOptionsOrientationExtension : OrientationExtension<LayoutOptions> 
    {

    }

    public class StackOrientationOrientationExtension : OrientationExtension<StackOrientation>
    {

    }

    public class ImageSourceOrientationExtension : OrientationExtension<ImageSource>
    {

    }

    public class StyleOrientationExtension : OrientationExtension<Style>
    {

    }
}
