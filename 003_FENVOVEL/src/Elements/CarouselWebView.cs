/*
 * Adds two bindable command properties, previous and next, to the custom web view so that bindings
 * can supply actions for it.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements
{
    /// <summary>
    /// A custom WebView which exposes commands
    /// </summary>
    public class CarouselWebView : CustomWebView
    {
        public static readonly BindableProperty PreviousCommandProperty = BindableProperty.Create(nameof(PreviousCommand), typeof(ICommand), typeof(CarouselWebView));
        public static readonly BindableProperty NextCommandProperty = BindableProperty.Create(nameof(NextCommand), typeof(ICommand), typeof(CarouselWebView));

        public ICommand PreviousCommand
        {
            get => (ICommand)GetValue(PreviousCommandProperty); 
            // Bindings write through SetValue directly, so this equality check and the extra
            // notification run only when code assigns the property itself.
            set
            {
                // Assigning the same command again returns early, so nothing is stored or
                // announced.
                if (Equals(PreviousCommand, value))
                {
                    return;
                }

                SetValue(PreviousCommandProperty, value);
                // Raises a change notification by name right after the value is stored.
                OnPropertyChanged(nameof(PreviousCommand));
            }
        }

        public ICommand NextCommand
        {
            get => (ICommand)GetValue(NextCommandProperty); 
            set
            {
                if (Equals(NextCommand, value))
                {
                    return;
                }

                SetValue(NextCommandProperty, value);
                OnPropertyChanged(nameof(NextCommand));
            }
        }
    }
}
