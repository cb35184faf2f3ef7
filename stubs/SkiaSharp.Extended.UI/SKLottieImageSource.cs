// Stand-in for the NuGet package SkiaSharp.Extended.UI (namespace SkiaSharp.Extended.UI.Controls):
// the Lottie sources. A string in XAML (Source="loading_animation.json") becomes an
// SKFileLottieImageSource through the type converter, as in the package. Nothing reads or draws the
// animation file: no Lottie animation renderer is rebuilt here.
using System.ComponentModel;
using System.Globalization;
using SkiaSharp.Extended.UI.Controls.Converters;

namespace SkiaSharp.Extended.UI.Controls
{
    [TypeConverter(typeof(SKLottieImageSourceConverter))]
    public abstract class SKLottieImageSource
    {
        public static SKLottieImageSource FromFile(string file) =>
            new SKFileLottieImageSource { File = file };

        public static implicit operator SKLottieImageSource(string file) =>
            file == null ? null : FromFile(file);
    }

    /// <summary>
    /// A Lottie JSON file among the app's packaged files, named as XAML gives it.
    /// </summary>
    public class SKFileLottieImageSource : SKLottieImageSource
    {
        public string File { get; set; }

        public override string ToString() => File;
    }
}

namespace SkiaSharp.Extended.UI.Controls.Converters
{
    public class SKLottieImageSourceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is string file
                ? (string.IsNullOrWhiteSpace(file) ? null : SKLottieImageSource.FromFile(file.Trim()))
                : base.ConvertFrom(context, culture, value);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
            destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
            destinationType == typeof(string) && value is SKFileLottieImageSource fileSource
                ? fileSource.File
                : base.ConvertTo(context, culture, value, destinationType);
    }
}
