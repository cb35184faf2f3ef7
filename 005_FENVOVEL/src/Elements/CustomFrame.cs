/*
 * Frame subclass that sets the inherited corner radius to zero when constructed and declares its
 * own bindable CornerRadius, which hides the base property of that name.
 */
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements;

public class CustomFrame : Frame
{
    public CustomFrame() {
        base.CornerRadius = 0;
    }

    /// <summary>
    /// Reads and writes through CornerRadiusProperty below, not through the base Frame property.
    /// </summary>
    public CornerRadius CornerRadius {
        get { return ((CornerRadius)GetValue(CornerRadiusProperty)); }
        set { SetValue(CornerRadiusProperty, value); }
    }
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
        propertyName: "CustomFrame", returnType: typeof (CornerRadius), declaringType: typeof (CustomFrame), defaultValue: null);

}
