/*
 * Holds no state or commands of its own; only base view model behaviour applies.
 */
using FENVOVEL.Models.Enums;
using FENVOVEL.ViewModels;

namespace FENVOVEL.ViewModels.Tab_More.Settings
{
    public class NotificationSettingsViewModel : BaseViewModel
    {
        public NotificationSettingsViewModel()
        {
        }
    }
}
