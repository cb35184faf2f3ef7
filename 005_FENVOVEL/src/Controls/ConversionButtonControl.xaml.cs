/*
 * Exposes a title, subtitle, icon and command as two-way bindable properties, so a page can set up
 * a reusable conversion button. The button's XAML content binds to these properties on the control
 * itself.
 */
using System.Windows.Input;

namespace FENVOVEL.Controls;

public partial class ConversionButtonControl : ContentView
{
    #region Entity Create Bindings
    /// <summary>
    /// Each value lives in the bindable property system with a null default. The CLR wrappers below
    /// only read and write these stored values.
    /// </summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(propertyName: "Title", returnType: typeof(string), declaringType: typeof(ConversionButtonControl), defaultValue: null, BindingMode.TwoWay);
    public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(propertyName: "SubTitle", returnType: typeof(string), declaringType: typeof(ConversionButtonControl), defaultValue: null, BindingMode.TwoWay);
    public static readonly BindableProperty IconProperty = BindableProperty.Create(propertyName: "Icon", returnType: typeof(string), declaringType: typeof(ConversionButtonControl), defaultValue: null, BindingMode.TwoWay);
    public static readonly BindableProperty NavigationCommandProperty = BindableProperty.Create(propertyName: "NavigationCommand", returnType: typeof(ICommand), declaringType: typeof(ConversionButtonControl), defaultValue: null, BindingMode.TwoWay);
    #endregion
    public ConversionButtonControl()
    {
        InitializeComponent();
        // Pointing the content's binding context at the control makes its inner XAML bindings
        // resolve against Title, Icon and the rest. The control itself keeps the page's context,
        // so those properties can still be bound from outside.
        this.Content.BindingContext = this;
    }
    
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }
    
    public string SubTitle
    {
        get => (string)GetValue(SubTitleProperty);
        set => SetValue(SubTitleProperty, value);
    }
    
    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }
    
    public ICommand NavigationCommand
    {
        get => (ICommand)GetValue(NavigationCommandProperty);
        set => SetValue(NavigationCommandProperty, value);
    }
}
