using System;
using BraroNix.SystemInfo;
using CommunityToolkit.Maui.Core.Platform;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;

namespace FENVOVEL.Pages
{
    public partial class ChooseCountryPage : BasePage
    {
        bool _firstUserAction = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseCountryPage"/> class.
        /// </summary>
        public ChooseCountryPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);

            // Skipped when VoiceOver is on, or when the search bar cannot take input.
            if(DeviceInfo.Platform == DevicePlatform.Android && !SystemInfo.IsVoiceOver && searchbar.IsEnabled && !searchbar.IsReadOnly)
            {
                searchbar.Focus();
            }
        }

        protected override async void OnNavigatedFrom(NavigatedFromEventArgs args)
        {
            base.OnNavigatedFrom(args);

            // Hides the keyboard when the page is left, even if the search bar still has focus.
            await searchbar.HideKeyboardAsync();
        }

        /// <summary>
        /// Handles the first user interaction only, either typing in the search bar or scrolling the list.
        /// When the list is scrolled first, the search bar loses focus and the keyboard is hidden.
        /// </summary>
        /// <param name="sender">The search bar (TextChanged) or the CollectionView (Scrolled)</param>
        /// <param name="e">EventArgs</param>
        private async void ChooseCountry_FirstUserAction(object sender, EventArgs e)
        {
            if(!_firstUserAction) return;

            // Both TextChanged and Scrolled use this handler, and it only acts on the first of
            // them. If the first action is typing, nothing is hidden and the flag is still
            // cleared, so scrolling afterwards leaves the keyboard open.
            if(sender is CollectionView)
            {
                searchbar.Unfocus();
                await searchbar.HideKeyboardAsync();
            }
            
            // Set after the await, so a second event that arrives while the keyboard is still
            // hiding can run the hiding again.
            _firstUserAction = false;
        }
    }
}
