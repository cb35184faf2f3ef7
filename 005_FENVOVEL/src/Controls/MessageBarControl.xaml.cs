/*
 * A MAUI bar that shows a status message by sliding down into its slot and sliding back up.
 * Setting the bound MessageBar restyles the icon, background and text for its warning level, then
 * slides the bar in or out once it has been laid out. One timer links showing and hiding: showing
 * arms it for four seconds, after which it hides the bar. While the timer is enabled, the bar
 * counts as visible, so resizes leave its position alone and a repeat show skips the slide.
 */
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using System.Timers;

namespace FENVOVEL.Controls;

public partial class MessageBarControl : StackLayout
{
    public MessageBarControl()
	{
		InitializeComponent();
        // Elapsed is raised off the UI thread, which is why HideMessageBar queues its work on the
        // main thread.
        _timer = new System.Timers.Timer();
        _timer.Elapsed += new ElapsedEventHandler((sender, e) => HideMessageBar());

        // Keeps the bar parked exactly one height above its slot whenever its size changes while it
        // is hidden, so it starts off-screen.
        SizeChanged += ChangeAnimationStartPosition;
    }

    private System.Timers.Timer _timer;

    public static readonly BindableProperty MessageBarProperty = BindableProperty.Create(nameof(MessageBar), typeof(MessageBar), typeof(MessageBarControl), null, BindingMode.OneWay, propertyChanged: MessageBarChanged);

    public MessageBar MessageBar
    {
        get => (MessageBar)GetValue(MessageBarProperty);
        set => SetValue(MessageBarProperty, value);
    }

    private static void MessageBarChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is MessageBarControl view && newValue is not null)
        {
            // A MessageBar cleared to null leaves the bar as it is.
            view.BackgroundColor = GetBackgroundColorForWarningLevel(view.MessageBar.Type);
            view.Icon.Source = GetIconForWarningLevel(view.MessageBar.Type);
            view.Label.Text = view.MessageBar.Text;

            // Before the first layout the height is 0, so no animation runs and the size handler
            // parks the bar off-screen instead.
            if (view.Bounds.Height >= 1)
            {
                if (((MessageBar)newValue).Show)
                {
                    view.ShowMessageBar();
                }
                else
                {
                    view.HideMessageBar();
                }
            }
        }
    }

    /// <summary>
    /// An unknown level yields an empty source, so no icon is shown.
    /// </summary>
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

    /// <summary>
    /// Each color must exist as a resource under the given key, or the lookup fails.
    /// </summary>
    private static Color GetBackgroundColorForWarningLevel(WarningLevel type)
    {
        return type switch
        {
            WarningLevel.Error => (Color)Microsoft.Maui.Controls.Application.Current!.Resources["ErrorBackgroundColor"],
            WarningLevel.Info => (Color)Microsoft.Maui.Controls.Application.Current!.Resources["InfoBackgroundColor"],
            WarningLevel.Success => (Color)Microsoft.Maui.Controls.Application.Current!.Resources["SuccessBackgroundColor"],
            WarningLevel.Warning => (Color)Microsoft.Maui.Controls.Application.Current!.Resources["WarningBackgroundColor"],
            _ => Colors.Transparent,
        };
    }

    private void ChangeAnimationStartPosition(object sender, EventArgs e)
    {
        if (Bounds.Height > 0 && !_timer.Enabled)
        {
            TranslationY = -Bounds.Height;
        }
    }

    private void ShowMessageBar()
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // An already visible bar skips the slide and only restarts its countdown from the new
            // Interval.
            if (!_timer.Enabled)
            {
                await this.TranslateTo(0, 0, 300, Easing.CubicInOut);
            }
            _timer.Interval = 4000;
            _timer.Enabled = true;
        });
    }

    private void HideMessageBar()
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Slides up by its own height, so a 60-unit bar ends at TranslationY -60, just above
            // its slot.
            await this.TranslateTo(0, -Height, 250, Easing.CubicIn);
            // Writing Show back marks the bound model hidden, and disabling the timer lets resizes
            // reposition the bar again.
            MessageBar.Show = false;
            _timer.Enabled = false;
        });
    }

    private void SwipedUp(object sender, SwipedEventArgs e)
    {
        // A swipe hides the bar at once, without waiting for the timer.
        HideMessageBar();
    }
}
