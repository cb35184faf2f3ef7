/*
 * Declares push notification setup and handling: BraroNix configuration, permission requests and
 * checks, registration, per-NotificationType toggles, ensuring registration and topics, and
 * handling an incoming title, message and parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Services.Interfaces
{
    public interface INotificationService
    {
        Task TrackAppStartupAsync();

        Task<bool> IsNotificationPermissionsGrantedAsync();

        Task ConfigureBraroNixAsync();

        Task<bool> RequestPermissionsAsync();

        Task<bool> RegisterAsync();

        Task ToggleNotificationsEnabledAsync(NotificationType notificationType, bool isEnabled);

        Task EnsureRegistrationAndTopics();

        Task HandleNotificationAsync(string title, string message, IDictionary<string, string> parameters);

        Task ShowPermissionNotGrantedAlertAsync();
    }
}
