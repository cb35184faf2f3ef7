/*
 * A numeric keypad view that exposes two bindable commands, one for key presses and one for
 * backspace, for a host page to bind. The constructor builds the XAML content and makes the
 * control itself that content's binding context, so bindings inside the keypad resolve against
 * these properties rather than the inherited page context.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumericKeyboardControl : ContentView
    {
        /// <summary>
        /// Created with no default value, so the command is null until bound; bindings write
        /// through SetValue directly and bypass the CLR setter below.
        /// </summary>
        public static readonly BindableProperty KeyDownCommandProperty =
            BindableProperty.Create(nameof(KeyDownCommand), typeof(ICommand), typeof(NumericKeyboardControl));

        public static readonly BindableProperty BackSpaceCommandProperty =
            BindableProperty.Create(nameof(BackSpaceCommand), typeof(ICommand), typeof(NumericKeyboardControl));

        public ICommand KeyDownCommand
        {
            get
            {
                return (ICommand)GetValue(KeyDownCommandProperty);
            }
            set
            {
                // Assigning the same command again returns early without setting or notifying.
                if (object.Equals(KeyDownCommand, value))
                {
                    return;
                }
                SetValue(KeyDownCommandProperty, value);
                OnPropertyChanged(nameof(KeyDownCommand));
            }
        }

        public ICommand BackSpaceCommand
        {
            get
            {
                return (ICommand)GetValue(BackSpaceCommandProperty);
            }
            set
            {
                if (object.Equals(BackSpaceCommand, value))
                {
                    return;
                }
                SetValue(BackSpaceCommandProperty, value);
                OnPropertyChanged(nameof(BackSpaceCommand));
            }
        }

        public NumericKeyboardControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because Content is only assigned once the XAML
            // has loaded.
            Content.BindingContext = this;
        }
    }
}
