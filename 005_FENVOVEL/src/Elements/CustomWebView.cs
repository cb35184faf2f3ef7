/*
 * A web view carrying two extra bindable bool flags, HasTable and DynamicHeight, both false by
 * default and two-way; this class only stores them and attaches no behaviour of its own.
 */
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements;

public class CustomWebView : WebView
{
    #region -- Public Bindable Properties --

    public static readonly BindableProperty HasTableProperty =
        BindableProperty.Create(
            propertyName: nameof(HasTable),
            returnType: typeof(bool),
            declaringType: typeof(CustomWebView),
            defaultValue: default,
            defaultBindingMode: BindingMode.TwoWay);

    public bool HasTable
    {
        get => (bool)GetValue(HasTableProperty);
        set => SetValue(HasTableProperty, value);
    }

    /// <summary>
    /// Like HasTable, this is a plain stored flag; nothing in this class reacts to its changes.
    /// </summary>
    public static readonly BindableProperty DynamicHeightProperty =
        BindableProperty.Create(
            propertyName: nameof(DynamicHeight),
            returnType: typeof(bool),
            declaringType: typeof(CustomWebView),
            defaultValue: default,
            defaultBindingMode: BindingMode.TwoWay);

    public bool DynamicHeight
    {
        get => (bool)GetValue(DynamicHeightProperty);
        set => SetValue(DynamicHeightProperty, value);
    }
    #endregion
}
