/*
 * A XAML-compiled content view whose only added member is a bindable command property, so a page
 * can supply an ICommand through OfflineBarTappedCommandProperty.
 */
using System.Windows.Input;
using FENVOVEL.Elements;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineBarControl : ContentView
    {
        public OfflineBarControl()
        {
            InitializeComponent();
        }

        public ICommand OfflineBarTappedCommand
        {
            get { return (ICommand)GetValue(OfflineBarTappedCommandProperty); }
            set
            {
                // Returns early when the new command equals the current one, so a redundant
                // assignment neither stores the value nor raises a change notification.
                if (Equals(OfflineBarTappedCommand, value))
                {
                    return;
                }
                SetValue(OfflineBarTappedCommandProperty, value);
                OnPropertyChanged(nameof(OfflineBarTappedCommand));
            }
        }

        /// <summary>
        /// Defaults to null with OneWay binding, so the command flows from the binding source into
        /// the control but is never written back.
        /// </summary>
        public static readonly BindableProperty OfflineBarTappedCommandProperty =
            BindableProperty.Create(
                nameof(OfflineBarTappedCommand), 
                typeof(ICommand), 
                typeof(OfflineBarControl), 
                null, 
                BindingMode.OneWay
            );
    }
}
