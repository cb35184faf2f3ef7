/*
 * On Android with no screen reader active, the search bar gets focus when the page appears; the
 * first event reaching the first-action handler unfocuses it if sent by the list view, and later
 * events do nothing.
 */
using System;
using BraroNix.SystemInfo;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace FENVOVEL.Pages
{
    public partial class ChooseCountryPage : BasePage
    {
        private bool _firstUserAction = true;

        public ChooseCountryPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.Android)
            {
                if (!SystemInfo.IsVoiceOver) 
                {
                    // Focus is requested only when the bar is enabled and editable.
                    if (searchbar.IsEnabled && !searchbar.IsReadOnly)
                    {
                        searchbar.Focus();
                    }
                }
            }
        }

        private void ChooseCountry_FirstUserAction(object sender, EventArgs e)
	    {
	        if (!_firstUserAction)
	        {
	            return;
	        }
	
	        if (sender is SfListView)
	        {
	            searchbar.Unfocus();
	        }
	
	        // Cleared whatever the sender, so a first event from anything else also disarms the
	        // handler.
	        _firstUserAction = false;
	    }
	}
}
