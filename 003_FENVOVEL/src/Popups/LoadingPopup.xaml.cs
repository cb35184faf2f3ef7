/*
 * Shows a loading popup whose XAML binds to its own Title property, which holds the text passed to
 * the constructor.
 */
namespace FENVOVEL.Popups
{
    using Syncfusion.XForms.PopupLayout;
    using Xamarin.Forms;

    public partial class LoadingPopup : SfPopupLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(LoadingPopup), defaultBindingMode: BindingMode.TwoWay);
        public LoadingPopup(string title)
        {
            this.InitializeComponent();
            this.Title = title;
            // XAML bindings resolve against this popup, so they read Title directly.
            this.BindingContext = this;
        }

        public string Title
        {
            get => (string)this.GetValue(TitleProperty);
            set
            {
                // An equal value (ordinal comparison, where two nulls are equal) skips both
                // SetValue and the extra change notification.
                if (string.Equals(Title, value)) return;
                this.SetValue(TitleProperty, value);
                this.OnPropertyChanged(nameof(Title));
            }
        }
    }
}
