namespace FENVOVEL.Controls;

using System.Windows.Input;

/// <summary>
/// One choice in a list of options (theme, language): a radio mark and a title. The page decides
/// which option is selected; a tap only runs Command with CommandParameter.
/// </summary>
public partial class SelectCellControl : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(SelectCellControl), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnTitleChanged);

    /// <summary>
    /// One-way: pages bind it through a converter that has no way back, and the view model changes
    /// the selection when the command runs.
    /// </summary>
    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SelectCellControl), defaultValue: false, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnIsSelectedChanged);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SelectCellControl));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SelectCellControl));

    public SelectCellControl()
    {
        InitializeComponent();

        // The IsSelected handler does not fire for the default value, so the unselected state is
        // applied here.
        UpdateSelection();
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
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

    private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is SelectCellControl cell)
        {
            cell.TitleLabel.Text = (string)newValue;
            cell.UpdateSelection();
        }
    }

    private static void OnIsSelectedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is SelectCellControl cell)
        {
            cell.UpdateSelection();
        }
    }

    /// <summary>
    /// Same radio images as DefaultCellControl's Radio selection type.
    /// </summary>
    private void UpdateSelection()
    {
        SelectionImage.Source = IsSelected ? "icon_radiobutton_active" : "icon_radiobutton";
        SemanticProperties.SetDescription(CellContainer, Title);
    }

    /// <summary>
    /// CanExecute is checked at tap time with the current CommandParameter.
    /// </summary>
    private void Tapped(object? sender, TappedEventArgs e)
    {
        if (Command != null && Command.CanExecute(CommandParameter))
        {
            Command.Execute(CommandParameter);
        }
    }
}
