/*
 * Declares device features: camera support, picking or capturing photos and picking PDFs as a
 * MediaResult, toasts, opening the permissions page and preferred-language handling.
 */
using System.Threading.Tasks;
using FENVOVEL.Models;

namespace FENVOVEL.Services.Interfaces
{
    public interface INativeService
    {
        bool DeviceHasCameraSupport { get; }
        Task<MediaResult> PickPhotoAsync();
        Task<MediaResult> CapturePhotoAsync();
        Task<MediaResult> PickPdfAsync();
        void ShowToast(string message);
        string[] GetUserPreferredLanguageAndRegionCodes();
        string GetCurrentUserPreferredLanguageAndRegionCode();
        void OpenPermissionsPage();
        void UpdateUserPreferredLanguage();
    }
}
