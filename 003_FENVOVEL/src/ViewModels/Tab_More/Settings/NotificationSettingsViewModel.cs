/*
 * Settings view model with no members of its own beyond BaseViewModel.
 */
namespace FENVOVEL.ViewModels.Tab_More.Settings
{
    public class NotificationSettingsViewModel : BaseViewModel
    {
    }
}
