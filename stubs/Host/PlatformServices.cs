// Stand-in for the app's Android-only services (the Droid classes): camera, gallery and PDF
// picking hand back a file the run names; permissions answer as the run sets them; what would be
// shown or opened natively is recorded.
using System.Globalization;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Host;

public partial class HostNativeService(AppHost host) : INativeService, INativeNotificationService, IA11yService, INativeTranslationService
{
    /// <summary>The file the camera "takes", the gallery or the PDF picker "picks" next (null: the user cancels).</summary>
    public string NextPhoto { get; set; }
    public string NextPdf { get; set; }

    /// <summary>Whether the user allows notifications when asked.</summary>
    public bool NotificationPermission { get; set; }

    public bool DeviceHasCameraSupport { get; set; } = true;

    public Task<MediaResult> PickPhotoAsync() => Task.FromResult(Pick(NextPhoto, PhotoType));

    public Task<MediaResult> CapturePhotoAsync() => Task.FromResult(Pick(NextPhoto, PhotoType));

    private FileType PhotoType => Path.GetExtension(NextPhoto ?? "").Equals(".png", StringComparison.OrdinalIgnoreCase) ? FileType.Png : FileType.Jpg;

    public Task<MediaResult> PickPdfAsync() => Task.FromResult(Pick(NextPdf, FileType.Pdf));

    private MediaResult Pick(string path, FileType type)
    {
        if (path == null)
        {
            return new MediaResult { IsSuccess = false };
        }
        // The platform hands the app its own copy in the cache.
        var copy = Path.Combine(host.CacheDirectory, Guid.NewGuid().ToString("N") + Path.GetExtension(path));
        File.Copy(path, copy);
        if (type != FileType.Pdf)
        {
            AdjustImageRotation(copy);
        }
        return new MediaResult { IsSuccess = true, FileType = type, FilePath = copy };
    }

    public void ShowToast(string message) => host.Record($"Toast: {message}");

    public string[] GetUserPreferredLanguageAndRegionCodes() => [CultureInfo.CurrentUICulture.Name];

    public string GetCurrentUserPreferredLanguageAndRegionCode() => CultureInfo.CurrentUICulture.Name;

    public void OpenPermissionsPage() => host.Record("OpenPermissionsPage");

    public void UpdateUserPreferredLanguage() => host.Record("UpdateUserPreferredLanguage");

    public Task<bool> RequestPermissionsAsync()
    {
        host.Record($"Notification permission asked: {(NotificationPermission ? "allowed" : "denied")}");
        return Task.FromResult(NotificationPermission);
    }

    public Task<bool> IsNotificationPermissionGrantedAsync() => Task.FromResult(NotificationPermission);

    public void NotifyForNewPage()
    {
    }

    public void SetFocus(object obj)
    {
    }
}
