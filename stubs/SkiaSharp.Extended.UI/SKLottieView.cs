// Stand-in for the NuGet package SkiaSharp.Extended.UI (namespace SkiaSharp.Extended.UI.Controls):
// SKLottieView is a plain MAUI View that keeps its Source and RepeatCount as set. It draws nothing:
// no Lottie animation renderer is rebuilt here.
using Microsoft.Maui.Controls;

namespace SkiaSharp.Extended.UI.Controls
{
    public class SKLottieView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
            nameof(Source), typeof(SKLottieImageSource), typeof(SKLottieView));

        /// <summary>
        /// As in the package: 0 plays once, -1 repeats for ever.
        /// </summary>
        public static readonly BindableProperty RepeatCountProperty = BindableProperty.Create(
            nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0);

        public SKLottieImageSource Source
        {
            get => (SKLottieImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public int RepeatCount
        {
            get => (int)GetValue(RepeatCountProperty);
            set => SetValue(RepeatCountProperty, value);
        }
    }
}
