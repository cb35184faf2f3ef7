/*
 * Page that ignores the hardware back button and keeps its button panel clear of the bottom
 * safe-area inset.
 */
using Microsoft.Maui.Controls;

namespace FENVOVEL.Pages
{
    public partial class LifecyclePage : BasePage
    {
        public LifecyclePage()
        {
            InitializeComponent();
        }

        // [UIA-16184] Overriding default android back button behaviour.
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page stays open.
            return true;
        }

        protected override void OnSafeAreaInsetsChanged(Thickness insets)
        {
            // A bottom inset of 34 gives a bottom padding of 50.
            ButtonPanel.Padding = new Thickness(16, 16, 16, 16 + insets.Bottom);
        }
    }
}
