/*
 * Hosts swappable content inside its PageContent container, clears the back-button title on iOS,
 * and passes iOS safe-area inset changes to an overridable hook.
 */
using System.Runtime.CompilerServices;
using FENVOVEL.Services;
using FENVOVEL.ViewModels;
using FENVOVEL.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePage : ContentPage
    {
        public BasePage()
        {
            InitializeComponent();
            
            // Hide back button title text on iOS
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                SetValue(NavigationPage.BackButtonTitleProperty, string.Empty);
            }
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // When the SafeAreaInsets property changes, the current insets are read through the
            // iOS platform-specific API and handed to OnSafeAreaInsetsChanged.
            if (propertyName == "SafeAreaInsets")
            {
                var safeAreaInsets = On<iOS>().SafeAreaInsets();
                OnSafeAreaInsetsChanged(safeAreaInsets);
            }
        }

        public View Page
        {
            get { return PageContent.Content; }
            set
            {
                // Setting the same view again skips both the reassignment and the change
                // notification.
                if (Equals(Page, value)) return;

                PageContent.Content = value;
                // CallerMemberName makes this raise the change for "Page".
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Does nothing by default; derived pages can override it to react to new insets.
        /// </summary>
        protected virtual void OnSafeAreaInsetsChanged(Thickness insets)
        {
        }
    }
}
