/*
 * A sliding banner that shows a MessageBar's text, plus an icon and background colour chosen by
 * its WarningLevel. Setting the bindable MessageBar property runs MessageBarChanged, which fills
 * in the visuals and, once the control has been laid out, slides the bar in or out according to
 * Show. Showing starts a four-second timer; when it elapses, or on an upward swipe, the bar slides
 * back above its top edge and Show is cleared. The timer's Enabled flag acts as the "bar is on
 * screen" state.
 */
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Controls
{
    public partial class MessageBarControl : StackLayout
    {
        public static readonly BindableProperty MessageBarProperty =
            BindableProperty.Create("MessageBar", typeof(MessageBar), typeof(MessageBarControl), null,
                BindingMode.OneWay, propertyChanged: MessageBarChanged);

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so HideMessageBar marshals its work to the main
        /// thread.
        /// </summary>
        private Timer _timer;

        public MessageBarControl()
        {
            InitializeComponent();
            _timer = new Timer();
            _timer.Elapsed += (sender, e) => { HideMessageBar(); };
            SizeChanged += ChangeAnimationStartPosition;
        }

        public MessageBar MessageBar
        {
            get => (MessageBar)GetValue(MessageBarProperty);
            set
            {
                if (Equals(MessageBar, value))
                {
                    return;
                }

                SetValue(MessageBarProperty, value);
                OnPropertyChanged("MessageBar");
            }
        }

        private static void MessageBarChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var c = bindable as MessageBarControl;
            // A null bar changes nothing, so the previous text, icon and colour stay as they are.
            if (newValue == null)
            {
                return;
            }
            c!.BackgroundColor = GetBackgroundColorForWarningLevel(c.MessageBar.Type);
            c.Icon.Source = GetIconForWarningLevel(c.MessageBar.Type);
            c.Label.Text = c.MessageBar.Text;
            
            // Text, icon and colour are applied for any bar, but before the first layout (height under
            // 1) the slide is skipped.
            if (c.Bounds.Height < 1)
            {
                return;
            }
            if (((MessageBar)newValue).Show)
            {
                c.ShowMessageBar();
            }
            else
            {
                c.HideMessageBar();
            }
        }

        private static ImageSource GetIconForWarningLevel(WarningLevel type)
        {
            switch (type)
            {
                case WarningLevel.Error:
                    return "icon_infoview_error";

                case WarningLevel.Info:
                    return "icon_infoview_info";

                case WarningLevel.Success:
                    return "icon_infoview_success";

                case WarningLevel.Warning:
                    return "icon_infoview_warning";
            }

            // An unlisted level gets an empty image source.
            return string.Empty;
        }

        private static Color GetBackgroundColorForWarningLevel(WarningLevel type)
        {
            switch (type)
            {
                case WarningLevel.Error:
                    return (Color)App.Current.Resources["ErrorBackgroundColor"];

                case WarningLevel.Info:
                    return (Color)App.Current.Resources["InfoBackgroundColor"];

                case WarningLevel.Success:
                    return (Color)App.Current.Resources["SuccessBackgroundColor"];

                case WarningLevel.Warning:
                    return (Color)App.Current.Resources["WarningBackgroundColor"];
            }

            // An unlisted level gets a transparent background.
            return Color.Transparent;
        }

        private void ChangeAnimationStartPosition(object sender, EventArgs e)
        {
            if (Bounds.Height > 0 && !_timer.Enabled)
            {
                // Parks the bar just above its own top edge. For example, a 60-unit-high bar gets
                // TranslationY -60, and ShowMessageBar then slides it down to 0. This only happens
                // while the timer is off, so a resize does not move a visible bar.
                this.TranslationY = -Bounds.Height;
            }
        }

        private void ShowMessageBar()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // If the bar is already showing, only the timer restarts. The new message then
                // stays four seconds from now, without replaying the slide.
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
            Device.BeginInvokeOnMainThread(async () =>
            {
                await this.TranslateTo(0, -Height, 250, Easing.CubicIn);
                // Clears Show on the bound model only after the slide-out finishes. Disabling the
                // timer then lets the next show animate again.
                MessageBar.Show = false;
                _timer.Enabled = false;
            });
        }

        void SwipedUp(object sender, SwipedEventArgs e)
        {
            HideMessageBar();
        }
    }
}
