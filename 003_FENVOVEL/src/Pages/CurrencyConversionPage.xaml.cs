/*
 * Lays out the currency conversion screen by placing the input section and numeric keyboard in one
 * grid, rebuilding its rows and columns to match device orientation. Portrait stacks the input
 * above a fixed-height keyboard, while landscape puts them side by side. The layout is built at
 * construction and on each appearance, and orientation changes are followed only while the page is
 * visible.
 */
using FENVOVEL.Controls;
using FENVOVEL.Utils;
using FENVOVEL.Utils.Markup;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
    public partial class CurrencyConversionPage : BasePage
    {
        public CurrencyConversionPage()
        {
            InitializeComponent();
            SetupDisplay();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebuilt on every appearance because orientation may have changed while the page was
            // hidden and the handler was detached.
            SetupDisplay();
            DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription in OnAppearing, so repeated appearances never stack
            // duplicate handlers.
            DeviceDisplay.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
        }

        private void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            // Orientations other than Portrait or Landscape, such as Unknown, leave the current
            // layout unchanged.
            if (e.DisplayInfo.Orientation == DisplayOrientation.Portrait)
            {
                SetupPortraitLayout();
            }

            if (e.DisplayInfo.Orientation == DisplayOrientation.Landscape)
            {
                SetupLandscapeLayout();
            }
        }

        private void SetupDisplay()
        {
            // Unlike the event handler, every non-landscape orientation, Unknown included, falls
            // back to portrait.
            if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
            {
                SetupLandscapeLayout();
                return;
            }

            SetupPortraitLayout();
        }

        private void SetupPortraitLayout()
        {
            // Add appends, so clearing first keeps each rotation from piling on extra rows and
            // columns.
            MainGrid.RowDefinitions.Clear();
            MainGrid.ColumnDefinitions.Clear();

            MainGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Star,
            });
            // The keyboard row is fixed at 200 units and the input row takes the remaining height.
            MainGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = 200,
            });

            MainGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star,
            });

            MainGrid.Children.Add(InputSection, 0, 0);
            MainGrid.Children.Add(NumericKeyboard, 0, 1);
        }

        private void SetupLandscapeLayout()
        {
            MainGrid.RowDefinitions.Clear();
            MainGrid.ColumnDefinitions.Clear();

            // Two star columns split the width evenly; an 800-wide screen gives each 400.
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star,
            });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star,
            });

            MainGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Star
            });

            MainGrid.Children.Add(InputSection, 0, 0);
            MainGrid.Children.Add(NumericKeyboard, 1, 0);
        }
    }
}
