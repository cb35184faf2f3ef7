/*
 * A content view that shows a legend title and a chevron command by handing both to its
 * LegendCellControl child. Title and command reach the child only through the property-changed
 * callbacks, so values set by XAML bindings, which call SetValue directly, are forwarded too.
 * IsLegendShown is only stored and has no callback.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENVOVEL.Controls
{
    public partial class LegendControl : ContentView
    {
        public static readonly BindableProperty LegendTitleProperty = BindableProperty.Create(nameof(LegendaTitle), typeof(string), typeof(LegendControl), defaultValue: string.Empty, propertyChanged: OnLegendTitleChanged);

        /// <summary>
        /// The default is false, so the legend starts hidden.
        /// </summary>
        public static readonly BindableProperty LegendShownProperty = BindableProperty.Create(nameof(IsLegendShown), typeof(bool), typeof(LegendControl), false);

        public static readonly BindableProperty LegendChevronTappedCommandProperty =
            BindableProperty.Create(nameof(LegendChevronTappedCommand), typeof(ICommand), typeof(LegendControl), propertyChanged: OnLegendCommandChanged);

        public ICommand LegendChevronTappedCommand
        {
            get => (ICommand)GetValue(LegendChevronTappedCommandProperty);
            set
            {
                // Skips a repeat assignment, so unchanged commands raise no extra notification.
                if (Equals(LegendChevronTappedCommand, value))
                    return;

                SetValue(LegendChevronTappedCommandProperty, value);
                OnPropertyChanged(nameof(LegendChevronTappedCommand));
            }
        }

        public string LegendaTitle
        {
            get => (string)GetValue(LegendTitleProperty);
            set
            {
                // Ordinal comparison, so titles differing only in case or culture still count as
                // changes.
                if (string.Equals(LegendaTitle, value, StringComparison.Ordinal))
                    return;

                SetValue(LegendTitleProperty, value);
                OnPropertyChanged(nameof(LegendaTitle));
            }
        }

        public bool IsLegendShown
        {
            get => (bool)GetValue(LegendShownProperty);
            set
            {
                if (IsLegendShown == value)
                    return;

                SetValue(LegendShownProperty, value);
                OnPropertyChanged(nameof(IsLegendShown));
            }
        }

        public LegendControl()
        {
            // The child must exist before any callback runs, because both callbacks dereference
            // LegendCellControl.
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every title change, including binding updates, and copies the new string to the
        /// child cell.
        /// </summary>
        static void OnLegendTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as LegendControl).LegendCellControl.Title = (string)newValue;
        }

        /// <summary>
        /// Passes the new command, or null, straight to the child cell.
        /// </summary>
        static void OnLegendCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as LegendControl).LegendCellControl.Command = (ICommand)newValue;
        }
    }
}
