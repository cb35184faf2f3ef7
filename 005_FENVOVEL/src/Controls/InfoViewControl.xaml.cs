/*
 * A MAUI banner control that shows an optional title and text beside an icon, with its background
 * color chosen by a WarningLevel. Its three bindable properties each have a change callback that
 * writes straight to the XAML-defined children Icon, TitleLabel and TextLabel. Title and Text also
 * decide whether their label is shown. Type picks both the icon name and the background color
 * through the two lookup helpers at the end.
 */
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Controls;

public partial class InfoViewControl : StackLayout
{
    public InfoViewControl()
    {
        InitializeComponent();
        // InitializeComponent must run first because OnTypeChanged writes Icon.Source, and Icon
        // only exists after the XAML is loaded; at this point Type still holds its default, Error.
        OnTypeChanged(this, null, Type);
    }

    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(InfoViewControl), defaultBindingMode: BindingMode.OneWay, propertyChanged: OnTitleChanged);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(InfoViewControl), defaultBindingMode: BindingMode.OneWay, propertyChanged: OnTextChanged);

    /// <summary>
    /// The default of Error does not raise OnTypeChanged, so the constructor applies the
    /// background and icon for the default Type.
    /// </summary>
    public static readonly BindableProperty TypeProperty =
        BindableProperty.Create(nameof(Type), typeof(WarningLevel), typeof(InfoViewControl), defaultValue: WarningLevel.Error, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnTypeChanged);

    /*
     * Propperties
     */
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public WarningLevel Type
    {
        get => (WarningLevel)GetValue(TypeProperty);
        set => SetValue(TypeProperty, value);
    }

    private static void OnTypeChanged(BindableObject bindable, object oldValue, object newValue)
    {
        InfoViewControl control = bindable as InfoViewControl;

        // The callback overwrites the background and icon together, so they always match the
        // current level.
        var type = (WarningLevel)newValue;
        control.BackgroundColor = GetBackgroundColorForWarningLevel(type);
        // The returned value is built from a resource name string through ImageSource's implicit
        // conversion.
        control.Icon.Source = GetIconForWarningLevel(type);
    }

    private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        InfoViewControl control = bindable as InfoViewControl;

        var title = (string)newValue;
        control.TitleLabel.Text = title;

        // An empty or null title hides the label so it takes no space; for example, setting Title
        // to "" hides it and a later "Saved" shows it again.
        if (string.IsNullOrEmpty(title) && control.TitleLabel.IsVisible)
        {
            control.TitleLabel.IsVisible = false;
        }
        else if (!string.IsNullOrEmpty(title) && !control.TitleLabel.IsVisible)
        {
            control.TitleLabel.IsVisible = true;
        }
    }

    private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        InfoViewControl control = bindable as InfoViewControl;

        var text = (string)newValue;
        control.TextLabel.Text = text;

        // Same show/hide rule as the title: the text label is visible only while Text is
        // non-empty.
        if (string.IsNullOrEmpty(text) && control.TextLabel.IsVisible)
        {
            control.TextLabel.IsVisible = false;
        }
        else if (!string.IsNullOrEmpty(text) && !control.TextLabel.IsVisible)
        {
            control.TextLabel.IsVisible = true;
        }
    }

    private static ImageSource GetIconForWarningLevel(WarningLevel type)
    {
        return type switch
        {
            WarningLevel.Error => "icon_infoview_error",
            WarningLevel.Info => "icon_infoview_info",
            WarningLevel.Success => "icon_infoview_success",
            WarningLevel.Warning => "icon_infoview_warning",
            _ => string.Empty
        };
    }

    private static Color GetBackgroundColorForWarningLevel(WarningLevel type)
    {
        // Colors are read from Application.Current's resource dictionary each time Type changes,
        // so those four keys must be defined there; unknown levels get a transparent background.
        return type switch
        {
            WarningLevel.Error => (Color)Microsoft.Maui.Controls.Application.Current.Resources["ErrorBackgroundColor"],
            WarningLevel.Info => (Color)Microsoft.Maui.Controls.Application.Current.Resources["InfoBackgroundColor"],
            WarningLevel.Success => (Color)Microsoft.Maui.Controls.Application.Current.Resources["SuccessBackgroundColor"],
            WarningLevel.Warning => (Color)Microsoft.Maui.Controls.Application.Current.Resources["WarningBackgroundColor"],
            _ => Colors.Transparent
        };
    }
}
