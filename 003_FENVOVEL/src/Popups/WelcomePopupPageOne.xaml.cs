/*
 * Shows the first page of a welcome popup whose bound next command closes it and opens the second
 * page.
 */
using FENVOVEL.Utils.Markup;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.PopupLayout;
using System;

namespace FENVOVEL.Popups
{
    [XamlFilePath("Popups/WelcomePopupPageOne.xaml")]
    public partial class WelcomePopupPageOne : SfPopupLayout
    {
        private ICommand nextCommand;
        public WelcomePopupPageOne()
        {
            this.InitializeComponent();

            this.NextCommand = new Command(Next);

            // The popup is its own binding context, so XAML bindings to NextCommand resolve
            // against this instance.
            this.BindingContext = this;
        }

        public ICommand NextCommand
        {
            get { return nextCommand; }
            private set
            {
                // Assigning the same command again raises no change notification.
                if (object.Equals(nextCommand, value))
                    return;
                nextCommand = value;
                OnPropertyChanged(nameof(NextCommand));
            }
        }

        private void Next()
        {
            // This page closes before the second page is shown.
            IsOpen = false;
            new WelcomePopupPageTwo().Show(false);
        }
    }
}
