/*
 * Shows a coloured banner with an icon, an optional title and optional text, driven by three
 * two-way bindable properties: Type, Title and Text. Each property's changed callback copies the
 * new value into child elements created by InitializeComponent: Icon, TitleLabel and TextLabel.
 * Type picks a background colour from the application's resources and an icon name. Title and Text
 * set their label's text and hide that label when the value is null or empty.
 */
using System.Runtime.CompilerServices;
using FENVOVEL.Models.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoViewControl : StackLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(InfoViewControl), null, BindingMode.TwoWay, null, OnTitleChanged);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InfoViewControl), null, BindingMode.TwoWay, null, OnTextChanged);
        /// <summary>
        /// The changed callbacks never run for a default value, so the constructor applies the
        /// background and icon for the default Type.
        /// </summary>
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(WarningLevel), typeof(InfoViewControl), WarningLevel.Error, BindingMode.TwoWay, null, OnTypeChanged);

        public InfoViewControl()
        {
            InitializeComponent();
            // This runs after InitializeComponent because OnTypeChanged writes to Icon, which that
            // call creates. The old value is passed as null because the callback ignores it.
            OnTypeChanged(this, null, Type);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                // An equal value returns early, so neither SetValue nor the extra change
                // notification runs. OnPropertyChanged takes "Title" as its name from the caller.
                if (string.Equals(Title, value))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (string.Equals(Text, value))
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public WarningLevel Type
        {
            get => (WarningLevel)GetValue(TypeProperty);
            set
            {
                if (Type == value)
                    return;

                SetValue(TypeProperty, value);
                OnPropertyChanged();
            }
        }

        private static void OnTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The callback is registered only for properties of this class, so the cast yields the
            // control itself.
            var control = bindable as InfoViewControl;
            var newType = (WarningLevel)newValue;
            control.BackgroundColor = GetBackgroundColorForWarningLevel(newType);
            // A string from GetIconForWarningLevel becomes an ImageSource by implicit conversion.
            control.Icon.Source = GetIconForWarningLevel(newType);
        }

        private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as InfoViewControl;
            var newTitle = (string)newValue;
            control.TitleLabel.Text = newTitle;

            // IsVisible is written only when it must change. For example, setting Title to "Saved"
            // shows the label, and later setting it to null or "" hides it again.
            if (string.IsNullOrEmpty(newTitle) && control.TitleLabel.IsVisible)
            {
                control.TitleLabel.IsVisible = false;
            }
            else if (!string.IsNullOrEmpty(newTitle) && !control.TitleLabel.IsVisible)
            {
                control.TitleLabel.IsVisible = true;
            }
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as InfoViewControl;
            var newText = (string)newValue;
            control.TextLabel.Text = newText;

            // This follows the same show-and-hide rule as the title label, but for the body text.
            if (string.IsNullOrEmpty(newText) && control.TextLabel.IsVisible)
            {
                control.TextLabel.IsVisible = false;
            }
            else if (!string.IsNullOrEmpty(newText) && !control.TextLabel.IsVisible)
            {
                control.TextLabel.IsVisible = true;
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
                default:
                    // A value outside the four listed levels gives an empty name.
                    return string.Empty;
            }
        }

        private static Color GetBackgroundColorForWarningLevel(WarningLevel type)
        {
            switch (type)
            {
                case WarningLevel.Error:
                    // Application.Current must exist, and its dictionary must hold this key. The
                    // value is cast to Color, so a missing key or a value of another type throws
                    // rather than falling back.
                    return (Color)Application.Current.Resources["ErrorBackgroundColor"];
                case WarningLevel.Info:
                    return (Color)Application.Current.Resources["InfoBackgroundColor"];
                case WarningLevel.Success:
                    return (Color)Application.Current.Resources["SuccessBackgroundColor"];
                case WarningLevel.Warning:
                    return (Color)Application.Current.Resources["WarningBackgroundColor"];
                default:
                    // A value outside the four listed levels gets no background colour.
                    return Color.Transparent;
            }
        }
    }
}
