/*
 * Content view exposing one bindable command, so a hosting page can supply the offline bar's
 * action through binding.
 */
using System.Windows.Input;

namespace FENVOVEL.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OfflineBarControl : ContentView
{
    /// <summary>
    /// Defaults to null; two-way mode lets a value set here flow back to the bound source.
    /// </summary>
    public static readonly BindableProperty OfflineBarTappedCommandProperty = BindableProperty.Create(nameof(OfflineBarTappedCommand), typeof(ICommand), typeof(OfflineBarControl), null, BindingMode.TwoWay);

    public OfflineBarControl()
    {
        InitializeComponent();
    }

    public ICommand OfflineBarTappedCommand
    {
        get { return (ICommand)GetValue(OfflineBarTappedCommandProperty); }
        set { SetValue(OfflineBarTappedCommandProperty, value); }
    }
}
