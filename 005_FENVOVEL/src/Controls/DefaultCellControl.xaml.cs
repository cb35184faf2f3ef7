/*
 * Bindable properties drive a tappable list cell that shows a title, detail text, subtitle, left
 * icon with an optional number badge, an accessory image, a selection indicator and top or bottom
 * separator lines. Each property's change callback copies its value into named XAML elements and,
 * for text and icons, also rewrites the accessibility role or description. The constructor replays
 * several callbacks after InitializeComponent because the defaults never raise them. A tap runs
 * the bound Command on the main thread when CanExecute allows it.
 */
namespace FENVOVEL.Controls;

using System.Windows.Input;

using FENVOVEL.Elements;
using FENVOVEL.Models.Enums;

public partial class DefaultCellControl
{
    public static readonly BindableProperty AccessoryProperty =
         BindableProperty.Create(nameof(Accessory), typeof(string), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnAccessoryChanged);

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(DefaultCellControl));

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DefaultCellControl));

    public static readonly BindableProperty DetailTextProperty =
        BindableProperty.Create(nameof(DetailText), typeof(string), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnDetailTextChanged);

    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(DefaultCellControl), defaultValue: false, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnIsSelectedChanged);

    public static readonly BindableProperty LeftIconProperty =
        BindableProperty.Create(nameof(LeftIcon), typeof(string), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.Default, propertyChanged: OnLeftIconChanged);

    public static readonly BindableProperty SelectionTypeProperty =
        BindableProperty.Create(nameof(SelectionType), typeof(SelectionType), typeof(DefaultCellControl), defaultValue: SelectionType.BackgroundColor, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnIsSelectedChanged);

    public static readonly BindableProperty SubtitleProperty =
        BindableProperty.Create(nameof(Subtitle), typeof(string), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnSubtitleChanged);

    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnTitleTextChanged);

    public static readonly BindableProperty TitleStyleProperty =
        BindableProperty.Create(nameof(TitleStyle), typeof(Style), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnTitleStyleChanged);

    public static readonly BindableProperty SeperatorLineProperty =
        BindableProperty.Create(nameof(IsSeperatorLineVisible), typeof(bool), typeof(DefaultCellControl), defaultValue: true, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnIsSeperatorPositionChanged);

    public static readonly BindableProperty LeftIconNumberProperty =
        BindableProperty.Create(nameof(LeftIconNumber), typeof(string), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnLeftIconNumberChanged);

    public static readonly BindableProperty ForegroundProperty = BindableProperty.Create(
        nameof(Foreground), typeof(Color), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnForegroundChanged);

    public static readonly BindableProperty DarkForegroundProperty = BindableProperty.Create(
        nameof(DarkForeground), typeof(Color), typeof(DefaultCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnIsDarkModeChanged);

    /// <summary>
    /// The default is read once, when this static field is initialized, so it reflects the app
    /// theme at that moment and does not follow later theme switches; Application.Current must
    /// already exist then.
    /// </summary>
    public static readonly BindableProperty IsDarkThemeProperty = BindableProperty.Create(
        nameof(IsDarkTheme), typeof(bool), typeof(DefaultCellControl), defaultValue: Application.Current!.RequestedTheme == AppTheme.Dark, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnIsDarkModeChanged);

    public static readonly BindableProperty SeperatorPositionProperty = BindableProperty.Create(
        nameof(SeperatorPosition), typeof(SeparatorPosition), typeof(DefaultCellControl), defaultValue: SeparatorPosition.Bottom, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnIsSeperatorPositionChanged);

    public static readonly BindableProperty A11yRoleProperty = BindableProperty.Create(
        nameof(A11yRole), typeof(BraroNix.Forms.Enums.A11yRole), typeof(DefaultCellControl), defaultValue: BraroNix.Forms.Enums.A11yRole.TappableElement);

    public static readonly BindableProperty A11yDescriptionProperty = BindableProperty.Create(
        nameof(A11yDescription), typeof(string), typeof(DefaultCellControl));

    public DefaultCellControl()
    {
        // Must run first: every change callback writes to elements that InitializeComponent
        // creates.
        InitializeComponent();

        // Property-changed callbacks fire only on an actual change, so default values are pushed
        // into the UI by hand here; the separator, foreground and dark-mode handlers read the
        // current properties rather than the value passed in.
        OnAccessoryChanged(this, null, Accessory);
        OnIsSeperatorPositionChanged(this, null, IsSeperatorLineVisible);
        OnForegroundChanged(this, null, Foreground);
        OnIsDarkModeChanged(this, null, IsDarkTheme);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // The semantic description is only set when a title exists; with Title "Settings" and
        // DetailText null it becomes "Settings " because null interpolates as empty.
        if (!string.IsNullOrEmpty(Title))
        {
            SemanticProperties.SetDescription(CellContainer, $"{Title} {DetailText}");
            SemanticProperties.SetHint(CellContainer, Subtitle);
        }
    }

    public string? Accessory
    {
        get => (string?)GetValue(AccessoryProperty);
        set => SetValue(AccessoryProperty, value);
    }

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public string? DetailText
    {
        get => (string?)GetValue(DetailTextProperty);
        set => SetValue(DetailTextProperty, value);
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public SelectionType SelectionType
    {
        get => (SelectionType)GetValue(SelectionTypeProperty);
        set => SetValue(SelectionTypeProperty, value);
    }

    public string? Subtitle
    {
        get => (string?)GetValue(SubtitleProperty);
        set => SetValue(SubtitleProperty, value);
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public Style? TitleStyle
    {
        get => (Style?)GetValue(TitleStyleProperty);
        set => SetValue(TitleStyleProperty, value);
    }

    public string? LeftIcon
    {
        get => (string?)GetValue(LeftIconProperty);
        set => SetValue(LeftIconProperty, value);
    }

    public bool IsSeperatorLineVisible
    {
        get => (bool)GetValue(SeperatorLineProperty);
        set => SetValue(SeperatorLineProperty, value);
    }

    public string? LeftIconNumber
    {
        get => (string?)GetValue(LeftIconNumberProperty);
        set => SetValue(LeftIconNumberProperty, value);
    }

    public Color? Foreground
    {
        get => (Color?)GetValue(ForegroundProperty);
        set => SetValue(ForegroundProperty, value);
    }

    public Color? DarkForeground
    {
        get => (Color?)GetValue(DarkForegroundProperty);
        set => SetValue(DarkForegroundProperty, value);
    }

    public bool IsDarkTheme
    {
        get => (bool)GetValue(IsDarkThemeProperty);
        set => SetValue(IsDarkThemeProperty, value);
    }

    public SeparatorPosition SeperatorPosition
    {
        get => (SeparatorPosition)GetValue(SeperatorPositionProperty);
        set => SetValue(SeperatorPositionProperty, value);
    }

    public BraroNix.Forms.Enums.A11yRole A11yRole 
    {
        get => (BraroNix.Forms.Enums.A11yRole)GetValue(A11yRoleProperty);
        set => SetValue(A11yRoleProperty, value);
    }

    public string? A11yDescription
    {
        get => (string?)GetValue(A11yDescriptionProperty);
        set => SetValue(A11yDescriptionProperty, value); 
    }
    /// <summary>
    /// Computed on each read and raises no change notification, so bindings to it do not refresh
    /// when Title or DetailText change.
    /// </summary>
    public string AccessibilityTitle => $"{Title} {DetailText}";

    /// <summary>
    /// Shared by IsSelected and SelectionType, so changing either one redraws the indicator from
    /// both current values.
    /// </summary>
    private static void OnIsSelectedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not DefaultCellControl cell)
            return;

        // Each selection type is tested separately; a value matching none of the four leaves the
        // indicator untouched.
        if (cell.SelectionType == SelectionType.BackgroundColor)
        {
            cell.SelectionImage.IsVisible = false;
            string resourceKey = cell.IsSelected ? "BlockSelectedBackgroundColor" : "BlockBackgroundColor";
            // A dynamic resource is used so the background follows resource changes such as a
            // theme switch, not just the value at the time of selection.
            cell.CellContainer.SetDynamicResource(BackgroundColorProperty, resourceKey);
        }

        if (cell.SelectionType == SelectionType.Checkbox)
        {
            cell.SelectionImage.IsVisible = true;
            // Checkbox and Radio swap between an active and an inactive image named by these
            // resource strings.
            cell.SelectionImage.Source = cell.IsSelected ? "icon_checkbox_active" : "icon_checkbox";
        }

        if (cell.SelectionType == SelectionType.Radio)
        {
            cell.SelectionImage.IsVisible = true;
            cell.SelectionImage.Source = cell.IsSelected ? "icon_radiobutton_active" : "icon_radiobutton";
        }

        if (cell.SelectionType == SelectionType.None)
            cell.SelectionImage.IsVisible = false;
    }

    private static void OnAccessoryChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DefaultCellControl cell)
        {
            // A null accessory clears the image source and falls through to role None below.
            cell.AccessoryImage.Source = (string)newValue;

            if(newValue is string accessory)
            {
                // Any non-null accessory makes the cell a link; only the exact string
                // "icon_external_link" marks it as an external link. The left-icon handler also
                // sets the role, so whichever runs last decides it.
                cell.A11yRole = accessory == "icon_external_link" ? BraroNix.Forms.Enums.A11yRole.ExternalLink : BraroNix.Forms.Enums.A11yRole.Link; 
                return;
            }

            cell.A11yRole = BraroNix.Forms.Enums.A11yRole.None;
        }
    }

    private static void OnTitleStyleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var cell = bindable as DefaultCellControl;
        // Applies the style straight to the title label, replacing any style that label had
        // before.
        cell.TitleLabel!.Style = (Style)newValue;
    }

    private static void OnTitleTextChanged(BindableObject bindable, object oldValue, object newValue) 
    {
        if(bindable is DefaultCellControl cell) 
        {
            cell.TitleLabel.Text = (string)newValue;
            // Each text handler rebuilds A11yDescription from its own pair of values, so the
            // description reflects whichever of Title, DetailText or Subtitle changed last; here
            // it becomes the title alone.
            cell.A11yDescription = cell.Title;
        }
    }

    private static void OnDetailTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DefaultCellControl cell)
        {
            cell.DetailTextLabel.Text = (string)newValue;
            // For Title "Wi-Fi" and DetailText "On" this yields "Wi-Fi On"; a null DetailText
            // leaves a trailing space.
            cell.A11yDescription = cell.Title + " " + cell.DetailText;
        }
    }

    private static void OnLeftIconChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Only string values are handled; setting LeftIcon back to null leaves the previous image
        // and visibility in place.
        if (bindable is DefaultCellControl cell && newValue is string iconSource)
        {
            cell.LeftIconImage.Source = iconSource;
            // A whitespace-only source hides the image, yet the role below is still set to Link.
            cell.LeftIconImage.IsVisible = !string.IsNullOrWhiteSpace(iconSource);
            cell.A11yRole = BraroNix.Forms.Enums.A11yRole.Link;
        }
    }

    private static void OnSubtitleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DefaultCellControl cell)
        {
            cell.SubtitleLabel.Text = (string)newValue;
            // The label collapses for null or empty subtitles so it takes no space in the layout.
            cell.SubtitleLabel.IsVisible = !string.IsNullOrEmpty((string)newValue);
            cell.A11yDescription = cell.Title + " " + cell.Subtitle;
        }
    }

    private static void OnLeftIconNumberChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var cell = bindable as DefaultCellControl;
        string text = string.Empty;

        // Check if can parse number.
        if (int.TryParse((string)newValue, out var result))
        {
            text = result.ToString();
        }

        cell.LeftIconNr.Text = text;
        // Visibility depends only on the value being non-null, not on whether it parsed, so "x"
        // shows an empty badge.
        cell.LeftIconNr.IsVisible = newValue != null;
    }

    private static void OnForegroundChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Foreground alone cannot decide the color, so this defers to the theme-aware handler,
        // which picks between Foreground and DarkForeground.
        OnIsDarkModeChanged(bindable, oldValue, newValue);
    }

    private static void OnIsDarkModeChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var cell = bindable as DefaultCellControl;
        // The theme is read from the running application on every call rather than from the value
        // passed in, so this handler behaves the same whichever property triggered it.
        var isDarkMode = Application.Current.RequestedTheme == AppTheme.Dark; 
        // In dark mode the icon takes DarkForeground, otherwise Foreground; if the chosen one is
        // null, null is assigned.
        cell.LeftIconImage.Foreground = isDarkMode ? cell.DarkForeground : cell.Foreground;
    }

    /// <summary>
    /// Shared by IsSeperatorLineVisible and SeperatorPosition, so both lines are recomputed from
    /// the current pair of values whichever one changed.
    /// </summary>
    private static void OnIsSeperatorPositionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var cell = bindable as DefaultCellControl;

        // Position picks which single line shows; the visibility check comes last so it overrides
        // position, e.g. Top with visibility false hides both lines.
        if (cell.SeperatorPosition == SeparatorPosition.Top)
        {
            cell.TopSeperatorLine.IsVisible = true;
            cell.BottomSeperatorLine.IsVisible = false;
        }

        if (cell.SeperatorPosition == SeparatorPosition.Bottom)
        {
            cell.TopSeperatorLine.IsVisible = false;
            cell.BottomSeperatorLine.IsVisible = true;
        }

        if (!cell.IsSeperatorLineVisible)
        {
            cell.TopSeperatorLine.IsVisible = false;
            cell.BottomSeperatorLine.IsVisible = false;
        }
    }

    private void Tapped(object sender, EventArgs e)
    {
        // CanExecute is checked synchronously on the tapping thread, while Execute is queued to
        // run later on the main thread.
        if (Command != null && Command.CanExecute(CommandParameter))
        {
            // The lambda reads Command and CommandParameter when it runs, so it uses their values
            // at that later moment rather than the values seen during the check.
            MainThread.BeginInvokeOnMainThread(() => { Command.Execute(CommandParameter); });
        }
    }
}
