/*
 * Code-behind for a receipt list that tracks whether a swipe is open, so a tap first closes an
 * open swipe instead of navigating. A tap with no swipe open passes the tapped Receipt to the view
 * model's navigate command, and each swipe start logs an analytics event with the receipt count.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Models;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels;
using Syncfusion.Maui.ListView;
using ItemTappedEventArgs = Syncfusion.Maui.ListView.ItemTappedEventArgs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReceiptsPage : BasePage
    {
        /// <summary>
        /// Set when a swipe starts and cleared on reset; ItemTapped reads it to choose between
        /// closing and navigating.
        /// </summary>
        private bool _isSwipeOpen;

        public ReceiptsPage()
        {
            InitializeComponent();
        }

        private void ListView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            _isSwipeOpen = true;

            // Falls back to 0 when the context isn't a ReceiptsViewModel or its list is null.
            var amount = (BindingContext as ReceiptsViewModel)?.Receipts?.Count ?? 0;
            var analyticsService = App.Services.GetRequiredService<IAnalyticsService>();
            analyticsService.TrackEvent("UX Vraagstuk", "Swipe in de lijst Kassabon", amount.ToString());
        }

        private void ListView_SwipeReset(object sender, ResetSwipeEventArgs e)
        {
            _isSwipeOpen = false;
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (_isSwipeOpen)
            {
                // Returning here makes the tap only close the swipe; navigation needs a later tap
                // after SwipeReset clears the flag.
                ListView.ResetSwipe(false);
                return;
            }

            if (!(BindingContext is ReceiptsViewModel viewModel) || !(e.ItemData is Receipt receipt))
            {
                return;
            }

            if (viewModel.NavigateToReceiptCommand.CanExecute(receipt))
            {
                viewModel.NavigateToReceiptCommand.Execute(receipt);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ListView.ResetSwipe(false);
        }
    }
}
