using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Microsoft.Maui.Controls.Xaml;
using FENVOVEL.Utils.Markup;

namespace FENVOVEL.Controls
{
    /// <summary>
    /// Numeric keyboard control for known login views.
    /// </summary>
    public partial class NumericKeyboardControl : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericKeyboardControl"/> class.
        /// </summary>
        public NumericKeyboardControl()
        {
            InitializeComponent();
            // The buttons bind to KeyDownCommand and BackSpaceCommand on this control, not on the
            // host's view model, so the grid's context is set to the control itself. This leaves
            // the ContentView's own BindingContext inherited from the host, so bindings written on
            // the control by the host still resolve against the host's context.
            Content.BindingContext = this;
        }

        /// <summary>
        /// Gets or sets the key down command.
        /// </summary>
        public ICommand? KeyDownCommand
        {
            // Null until the host binds a command; a button with no command does nothing when
            // pressed.
            get => (ICommand?)GetValue( KeyDownCommandProperty );
            set => SetValue( KeyDownCommandProperty, value );
        }

        /// <summary>
        /// Gets or sets the backspace command.
        /// </summary>
        public ICommand? BackSpaceCommand
        {
            get => (ICommand?)GetValue( BackSpaceCommandProperty );
            set => SetValue( BackSpaceCommandProperty, value );
        }

        #region Boundable Properties

        /// <summary>
        /// Property for the <see cref="KeyDownCommand"/>.
        /// </summary>
        public static readonly BindableProperty KeyDownCommandProperty = BindableProperty.Create( "KeyDownCommand", typeof( ICommand ), typeof( NumericKeyboardControl ) );

        /// <summary>
        /// Property for the <see cref="BackSpaceCommand"/>.
        /// </summary>
        public static readonly BindableProperty BackSpaceCommandProperty = BindableProperty.Create( "BackSpaceCommand", typeof( ICommand ), typeof( NumericKeyboardControl ) );
        #endregion
    }
}
