/*
 * An image with a bindable Foreground colour, null by default, and its own string Source property.
 */
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements;

public class ImageTintView : Image
{
    #region -- Public Bindable Properties --

    public static readonly BindableProperty ForegroundProperty =
        BindableProperty.Create(
             propertyName: nameof(Foreground),
             returnType: typeof(Color),
             declaringType: typeof(ImageTintView),
             defaultValue: default,
             defaultBindingMode: BindingMode.TwoWay);
    #endregion

    #region -- Public Properties --

    public Color Foreground
    {
        get => (Color)GetValue(ForegroundProperty);
        set => SetValue(ForegroundProperty, value);
    }

    /// <summary>
    /// This string property hides Image's ImageSource-typed Source, so code holding an
    /// ImageTintView reference reads and writes a plain string, while code typed as Image still
    /// reaches the base property.
    /// </summary>
    public string Source
    {
        get => (string)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    #endregion

    #region -- Public Bindable Property --

    /// <summary>
    /// Registered under the name Source but with type string and a null default, separate from the
    /// base image's Source property.
    /// </summary>
    public static readonly BindableProperty SourceProperty =
        BindableProperty.Create(
            propertyName: nameof(Source),
            returnType: typeof(string),
            declaringType: typeof(ImageTintView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);
    #endregion
}
