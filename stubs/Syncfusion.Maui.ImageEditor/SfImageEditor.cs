// Stand-in for the NuGet package Syncfusion.Maui.ImageEditor: SfImageEditor shows the image of its
// Source in an inner Image. The app uses it as a viewer only (no toolbar, no edits), so it offers
// no editing; ShowToolbar and AllowZoom are kept as set.
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.ImageEditor;

public class SfImageEditor : ContentView
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(
        nameof(Source), typeof(ImageSource), typeof(SfImageEditor), null,
        propertyChanged: (b, _, n) => ((SfImageEditor)b)._image.Source = (ImageSource)n);

    private readonly Image _image = new() { Aspect = Aspect.AspectFit };

    public SfImageEditor()
    {
        Content = _image;
    }

    /// <summary>The image shown.</summary>
    public ImageSource Source
    {
        get => (ImageSource)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public bool ShowToolbar { get; set; } = true;

    public bool AllowZoom { get; set; }
}
