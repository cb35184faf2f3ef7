/*
 * Hosts a carousel of content blocks and keeps one share toolbar button in step with the selected
 * item. Each carousel position change clears the page title and rebuilds the share button's
 * command from the selected item's URL and title. When the item has no URL, the view model's
 * canonical URL is used. On Android, the carousel is shown on appearing and hidden on disappearing
 * while an EmbassyListData item is selected.
 */
using CarouselView.FormsPlugin.Abstractions;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselContentBlockDetailPage : BasePage
    {
        /// <summary>
        /// Null when the binding context is not this view model type, which makes the share update
        /// do nothing.
        /// </summary>
        private FENVOVEL.ViewModels.CarouselContentBlockDetailViewModel ViewModel => BindingContext as FENVOVEL.ViewModels.CarouselContentBlockDetailViewModel;

        /// <summary>
        /// Created on the first shareable selection and reused after that, so at most one share
        /// button is added to ToolbarItems.
        /// </summary>
        private ToolbarItem _shareToolbarItem;

        public CarouselContentBlockDetailPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                if (carouselView?.SelectedItem is EmbassyListData)
                {
                    carouselView.IsVisible = true;
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                if (carouselView?.SelectedItem is EmbassyListData)
                {
                    carouselView.IsVisible = false;
                }
            }
        }

        private void CarouselViewControl_PositionSelected(object sender, PositionSelectedEventArgs e)
        {
            // Delete stored page title
            if (!string.IsNullOrEmpty(Title))
            {
                Title = null;
            }

            UpdateShareToolBarItem();
        }

        private void UpdateShareToolBarItem()
        {
            if (ViewModel != null && ViewModel.IsShareable && carouselView.SelectedItem != null)
            {
                // Only these two item types can be shared; any other selected type leaves the
                // existing button and command unchanged.
                var carouselViewData = carouselView.SelectedItem as CarouselViewData;
                var embassyListData = carouselView.SelectedItem as EmbassyListData;

                if (carouselViewData != null || embassyListData != null)
                {
                    var url = carouselViewData != null ? carouselViewData.ShareUrl : embassyListData.ShareUrl;
                    var title = carouselViewData != null ? carouselViewData.Title : embassyListData.Title;

                    if (_shareToolbarItem == null)
                    {
                        // The icon is picked from the theme only when the button is created, so a
                        // later theme change keeps the old icon.
                        _shareToolbarItem = new ToolbarItem { IconImageSource = Application.Current.RequestedTheme == OSAppTheme.Dark ? "delen_dark" : "delen" };
                        ToolbarItems.Add(_shareToolbarItem);
                    }

                    var shareText = new ShareTextRequest
                    {
                        Uri = url ?? ViewModel.CanonicalUrl,
                        Title = ViewModel?.Title
                    };

                    // For CountryBz sources, the item title replaces the view model title and
                    // fills the placeholder in the translated share text.
                    if (ViewModel?.ContentBlockSource == ContentBlockSource.CountryBz)
                    {
                        shareText.Title = title;
                        shareText.Text = string.Format(ViewModel.TranslationService.Translate("CountryDetail_ShareText"), title);
                    }

                    // The command captures this request, so each new selection replaces the
                    // previous command.
                    _shareToolbarItem.Command = new Command(async () => await Share.RequestAsync(shareText));
                    AutomationProperties.SetIsInAccessibleTree(_shareToolbarItem, true);
                    AutomationProperties.SetHelpText(_shareToolbarItem, ViewModel.ShareHelpText);
                }
            }
        }
    }
}
