/*
 * A reusable legend view whose title, shown flag and chevron command are bindable properties, all
 * two-way by default. Title and command changes are pushed into the LegendCellControl child built
 * by the XAML, so that cell follows whatever the page binds. The shown flag is only stored here.
 */
using System.Windows.Input;

namespace FENVOVEL.Controls;

public partial class LegendControl : ContentView
{
	/// <summary>
	/// Registered as LegendaTitle, the same name as the CLR property below, so bindings by that
	/// name resolve.
	/// </summary>
	public static readonly BindableProperty LegendTitleProperty =
		BindableProperty.Create("LegendaTitle", typeof(string), typeof(LegendControl), string.Empty, BindingMode.TwoWay, propertyChanged: OnLegendTitleChanged);

	public static readonly BindableProperty LegendShownProperty =
		BindableProperty.Create("IsLegendShown", typeof(bool), typeof(LegendControl), false, BindingMode.TwoWay);

	/// <summary>
	/// Starts as null. Each new value, including one set by a binding, replaces the child cell's
	/// command.
	/// </summary>
	public static readonly BindableProperty LegendChevronTappedCommandProperty =
		BindableProperty.Create("LegendChevronTappedCommand", typeof(ICommand), typeof(LegendControl), null, BindingMode.TwoWay, propertyChanged: OnLegendCommandChanged);

	public LegendControl()
	{
		InitializeComponent();
	}

	public ICommand LegendChevronTappedCommand
	{
		get => (ICommand)GetValue(LegendChevronTappedCommandProperty);
		set => SetValue(LegendChevronTappedCommandProperty, value);
	}

	public string LegendaTitle
	{
		get => (string)GetValue(LegendTitleProperty);
		set => SetValue(LegendTitleProperty, value);
	}

	public bool IsLegendShown
	{
		get => (bool)GetValue(LegendShownProperty);
		set => SetValue(LegendShownProperty, value);
	}

	/// <summary>
	/// The callback is static, so the control instance is recovered from bindable before the new
	/// title is copied into its child cell.
	/// </summary>
	private static void OnLegendTitleChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var _ = (bindable as LegendControl);
		_.LegendCellControl.Title = (string)newValue;
	}

	private static void OnLegendCommandChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var _ = (bindable as LegendControl);
		_.LegendCellControl.Command = (ICommand)newValue;
	}
}
