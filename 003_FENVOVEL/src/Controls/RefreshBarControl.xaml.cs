/*
 * Reusable MAUI view that exposes bindable text and a tap command, so a page can bind a refresh
 * bar's label and action to its view model.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Controls
{
    public partial class RefreshBarControl : ContentView
    {
        public RefreshBarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to an empty string; TwoWay lets changes made on the control flow back to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty RefreshBarTextProperty =
            BindableProperty.Create(nameof(RefreshBarText), typeof(string), typeof(RefreshBarControl),
                string.Empty, BindingMode.TwoWay);

        public string RefreshBarText
        {
            get => (string) GetValue(RefreshBarTextProperty);
            set
            {
                // Skips SetValue and the extra notification when the text is unchanged.
                if (RefreshBarText == value)
                    return;

                SetValue(RefreshBarTextProperty, value);
                // Bindings call SetValue directly and bypass this setter, so this notification
                // fires only on code assignments.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to null until a command is bound or assigned.
        /// </summary>
        public static readonly BindableProperty RefreshBarTappedCommandProperty =
            BindableProperty.Create(nameof(RefreshBarTappedCommand), typeof(ICommand), typeof(RefreshBarControl),
                null, BindingMode.TwoWay);

        public ICommand RefreshBarTappedCommand
        {
            get => (ICommand) GetValue(RefreshBarTappedCommandProperty);
            set
            {
                // The static Equals also handles a null current or new command without throwing.
                if (Equals(RefreshBarTappedCommand, value))
                    return;

                SetValue(RefreshBarTappedCommandProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
