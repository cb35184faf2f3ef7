/*
 * Reusable header control that exposes its title, a help-button flag, a help command and that
 * command's parameter as bindable properties, so they can be set from XAML or bindings;
 * HelpClicked forwards to the bound command.
 */
using System.Windows.Input;

namespace FENVOVEL.Controls;

public partial class HeaderControl
{
    /// <summary>
    /// An unset header shows the literal text "Title" rather than an empty string.
    /// </summary>
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create("Title", typeof(string), typeof(HeaderControl), "Title");

    /// <summary>
    /// OneWay: the binding source updates the control, and the control never writes back to it.
    /// </summary>
    public static readonly BindableProperty HelpCommandProperty =
        BindableProperty.Create("HelpCommand", typeof(ICommand), typeof(HeaderControl), default(ICommand), BindingMode.OneWay);

    public static readonly BindableProperty HelpCommandParameterProperty =
        BindableProperty.Create("HelpCommandParameter", typeof(object), typeof(HeaderControl), default(object), BindingMode.OneWay);

    /// <summary>
    /// Defaults to false, so it reads false until a page sets or binds it.
    /// </summary>
    public static readonly BindableProperty HelpButtonVisibleProperty =
        BindableProperty.Create("HelpButtonVisible", typeof(bool), typeof(HeaderControl), default(bool), BindingMode.OneWay);

    public HeaderControl()
    {
        InitializeComponent();
    }

    public string Title
    {
        get { return (string)GetValue(TitleProperty); }
        set { SetValue(TitleProperty, value); }
    }

    public bool HelpButtonVisible
    {
        get { return (bool)GetValue(HelpButtonVisibleProperty); }
        set { SetValue(HelpButtonVisibleProperty, value); }
    }

    public ICommand HelpCommand
    {
        get { return (ICommand)GetValue(HelpCommandProperty); }
        set { SetValue(HelpCommandProperty, value); }
    }

    public object HelpCommandParameter
    {
        get { return GetValue(HelpCommandParameterProperty); }
        set { SetValue(HelpCommandParameterProperty, value); }
    }

    void HelpClicked(object sender, EventArgs e)
    {
        // Nothing happens when no command is bound. The same parameter goes to both CanExecute and
        // Execute, so a command can refuse that parameter, and then the click does nothing.
        if (HelpCommand != null && HelpCommand.CanExecute(HelpCommandParameter))
        {
            HelpCommand.Execute(HelpCommandParameter);
        }
    }
}
