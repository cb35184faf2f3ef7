/*
 * Declares requesting notification permission and asking whether it is granted, each returning a
 * bool.
 */
using System.Threading.Tasks;

namespace FENVOVEL.Services.Interfaces
{
    public interface INativeNotificationService
    {
        Task<bool> RequestPermissionsAsync();

        Task<bool> IsNotificationPermissionGrantedAsync();
    }
}
