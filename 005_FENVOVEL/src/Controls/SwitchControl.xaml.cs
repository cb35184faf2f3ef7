namespace FENVOVEL.Controls;

/// <summary>
/// A settings row with a title, an optional subtitle and a switch. ToggleValue follows the switch
/// both ways, so a page binds it two-way to the view model value the user turns on or off.
/// </summary>
public partial class SwitchControl : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(SwitchControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnTitleChanged);

    public static readonly BindableProperty SubTitleProperty =
        BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(SwitchControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnSubTitleChanged);

    /// <summary>
    /// Two-way by default, like Switch.IsToggled: a tap on the switch writes the new value back to
    /// the bound view model property.
    /// </summary>
    public static readonly BindableProperty ToggleValueProperty =
        BindableProperty.Create(nameof(ToggleValue), typeof(bool), typeof(SwitchControl), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnToggleValueChanged);

    public SwitchControl()
    {
        InitializeComponent();
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string? SubTitle
    {
        get => (string?)GetValue(SubTitleProperty);
        set => SetValue(SubTitleProperty, value);
    }

    public bool ToggleValue
    {
        get => (bool)GetValue(ToggleValueProperty);
        set => SetValue(ToggleValueProperty, value);
    }

    private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is SwitchControl control)
        {
            control.TitleLabel.Text = (string)newValue;
            // The switch is the element a screen reader stops on, so it carries the title.
            SemanticProperties.SetDescription(control.ToggleSwitch, (string)newValue);
        }
    }

    private static void OnSubTitleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is SwitchControl control)
        {
            control.SubTitleLabel.Text = (string)newValue;
            // The subtitle row collapses when there is no text.
            control.SubTitleLabel.IsVisible = !string.IsNullOrEmpty((string)newValue);
            SemanticProperties.SetHint(control.ToggleSwitch, (string)newValue);
        }
    }

    /// <summary>
    /// A value from the view model moves the switch. Setting the same value again raises no
    /// Toggled, so the two handlers do not call each other in a loop.
    /// </summary>
    private static void OnToggleValueChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is SwitchControl control)
        {
            control.ToggleSwitch.IsToggled = (bool)newValue;
        }
    }

    private void OnSwitchToggled(object? sender, ToggledEventArgs e)
    {
        ToggleValue = e.Value;
    }
}
