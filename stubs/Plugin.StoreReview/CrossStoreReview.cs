// Stand-in for the NuGet package Plugin.StoreReview: CrossStoreReview.Current opens the app's page in
// the store by handing the store address to the device's launcher (MAUI Launcher.Default).
using System.Diagnostics;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;

namespace Plugin.StoreReview;

public interface IStoreReview
{
    /// <summary>Opens the store page of the app with the given id (Play Store package name or App Store id).</summary>
    void OpenStoreListing(string appId);

    /// <summary>Opens the store page of the app with the given id where a review can be written.</summary>
    void OpenStoreReviewPage(string appId);
}

public static class CrossStoreReview
{
    static readonly Lazy<IStoreReview> _current = new(() => new StoreReviewImplementation());

    /// <summary>True: every platform can hand a store address to its launcher.</summary>
    public static bool IsSupported => true;

    public static IStoreReview Current => _current.Value;
}

public class StoreReviewImplementation : IStoreReview
{
    public void OpenStoreListing(string appId) =>
        Launch(IsApple ? $"itms-apps://itunes.apple.com/app/id{appId}" : $"market://details?id={appId}");

    public void OpenStoreReviewPage(string appId) =>
        Launch(IsApple ? $"itms-apps://itunes.apple.com/app/id{appId}?action=write-review" : $"market://details?id={appId}");

    static bool IsApple => DeviceInfo.Platform == DevicePlatform.iOS || DeviceInfo.Platform == DevicePlatform.MacCatalyst;

    // The callers do not wait, so a launch that fails is written to the debug output, not thrown.
    static async void Launch(string address)
    {
        try
        {
            if (!await Launcher.Default.OpenAsync(new Uri(address)))
                Debug.WriteLine($"Plugin.StoreReview: no app could open {address}");
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"Plugin.StoreReview: opening {address} failed: {ex.Message}");
        }
    }
}
