/*
 * Plain data for a pop-up with a title, a message and one or two buttons; its properties raise no
 * change notifications.
 */
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;

using Microsoft.Maui.Controls;

namespace FENVOVEL.ViewModels
{
    public class GenericPopUpViewModel
    {
        public GenericPopUpViewModel()
        {
        }

        public string Title { get; set; }

        public string Message { get; set; }

        public string OkButtonText { get; set; }

        public ICommand OkButtonCommand { get; set; }

        public string CancelButtonText { get; set; }

        public ICommand CancelButtonCommand { get; set; }

        public double WidthRequest
        {
            get
            {
                // Tablets and landscape screens get a fixed width of 500; otherwise the value is
                // -1, MAUI's value for no width request.
                if (Device.Idiom == TargetIdiom.Tablet || DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
                {
                    return 500;
                }

                return -1;
            }
        }

        public bool HasMultipleButtons
        {
            // A second button counts only when the cancel text is non-empty.
            get => !string.IsNullOrEmpty(CancelButtonText);
        }
    }
}
