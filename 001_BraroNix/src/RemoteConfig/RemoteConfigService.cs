using Plugin.Firebase.RemoteConfig;
using System.Threading.Tasks;

namespace BraroNix.RemoteConfig
{
    internal static class RemoteConfigService
    {
        public static async Task Initialize()
        {
            // Throws before any Firebase call, so callers must catch it on platforms without
            // support.
            if (CrossFirebaseRemoteConfig.IsSupported is false)
            {
                throw new NotSupportedException("Firebase Remote Config is not supported on this platform");
            }

            // Fetching and activating makes the newest values visible to later GetString reads.
            await CrossFirebaseRemoteConfig.Current.EnsureInitializedAsync();
            await CrossFirebaseRemoteConfig.Current.FetchAndActivateAsync();
        }
    }
}
