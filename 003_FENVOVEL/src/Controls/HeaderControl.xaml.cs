/*
 * A reusable header layout whose title, help-button visibility flag, help command and command
 * parameter are bindable properties, so a page can set or bind them from its view model. Each
 * setter writes through the matching BindableProperty. The HelpClicked handler runs the bound
 * command with the bound parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderControl : StackLayout
    {
        /// <summary>
        /// Until a value is set or bound, the title reads as the literal text "Title".
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(HeaderControl), "Title");

        public static readonly BindableProperty HelpCommandProperty =
          BindableProperty.Create("HelpCommand", typeof(ICommand), typeof(HeaderControl), null, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty HelpCommandParameterProperty =
         BindableProperty.Create("HelpCommandParameter", typeof(object), typeof(HeaderControl), null, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Defaults to false until it is set or bound.
        /// </summary>
        public static readonly BindableProperty HelpButtonVisibleProperty =
         BindableProperty.Create("HelpButtonVisible", typeof(bool), typeof(HeaderControl), defaultValue: false, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);


        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                // An unchanged value returns early, so neither SetValue nor the extra notification
                // runs; OnPropertyChanged with no argument takes the caller's name, here "Title".
                if (Title == value)
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HelpButtonVisible
        {
            get { return (bool)GetValue(HelpButtonVisibleProperty); }
            set
            {
                if (HelpButtonVisible == value)
                    return;

                SetValue(HelpButtonVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand HelpCommand
        {
            get { return (ICommand)GetValue(HelpCommandProperty); }
            set
            {
                // The static Equals tolerates null on either side, so setting null over a null
                // command returns early without throwing.
                if (Equals(HelpCommand, value))
                    return;

                SetValue(HelpCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object HelpCommandParameter
        {
            get { return GetValue(HelpCommandParameterProperty); }
            set
            {
                if (Equals(HelpCommandParameter, value))
                    return;

                SetValue(HelpCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public HeaderControl()
        {
            // Loads the compiled XAML for this layout; it must run before the XAML-defined
            // children exist.
            InitializeComponent();
        }

        void HelpClicked(object sender, EventArgs e)
        {
            // If no command is bound or CanExecute returns false for the current parameter, the
            // click does nothing.
            if (HelpCommand != null && HelpCommand.CanExecute(HelpCommandParameter))
                HelpCommand.Execute(HelpCommandParameter);
        }
    }
}
