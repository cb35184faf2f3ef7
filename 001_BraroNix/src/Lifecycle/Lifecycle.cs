using BraroNix.Configuration;
using BraroNix.Logging;
using BraroNix.Network;
using Newtonsoft.Json;
using Plugin.StoreReview;

namespace BraroNix.Lifecycle;

public static class Lifecycle
{
    const string DefaultInternalAppStoreUriString = "https://mdm.example/mifs/asfV3x/appstore?clientid=YOUR_CLIENT_ID&VSPVER=10.4.0.3";
    const string InternalAppStoreUriString = "https://appcatalog.example/Catalog/ViewCatalog/{0}/Apple?id={1}&type=Internal";
    /// <summary>
    /// Perform a call to the Lifecycle service of MNS to find out if an update should be forced or not.
    /// </summary>
    /// <param name="appCode">Code of your application</param>
    /// <param name="targetEnvironment">Call the production or test version of the endpoint</param>
    /// <param name="appVersion">Use if you want to override the version number taken from your app configuration (For example when it is set via user config)</param>
    /// <returns></returns>
    public static Task<Mns2LifecycleResponse?> UpdateCheckAsync(string appCode, TargetEnvironment targetEnvironment, string appVersion = "")
    {
        if (string.IsNullOrEmpty(appCode))
        {
            throw new ArgumentNullException(nameof(appCode));
        }

        targetEnvironment = targetEnvironment == 0 ? TargetEnvironment.Tst : targetEnvironment;

        var httpClientConfiguration = BraroNix.InternalNetworkConfiguration.DeepCopy();
        httpClientConfiguration.Timeout = TimeSpan.FromSeconds(5); // Lower timeout, so when data cannot be collected, no endless waiting

        var httpClient = Network.Network.CreateHttpClient(httpClientConfiguration);
        return RequestUpdateStatusFromMnsAsync(appCode, targetEnvironment, appVersion, httpClient);
    }

    /// <summary>
    /// Performs a single call to the endpoint that can return an Mns2 Lifecycle answer.
    /// note: On an SSL failure a response of type Force is returned with related details, on other errors null is returned.
    /// </summary>
    /// <param name="appCode">Code of your application.</param>
    /// <param name="targetEnvironment">Which endpoint are you targeting, Tst or Prd</param>
    /// <param name="appVersion">App version that you will be sending with the request</param>
    /// <param name="httpClient">HttpClient to be used, default singleton</param>
    /// <returns></returns>
    static async Task<Mns2LifecycleResponse?> RequestUpdateStatusFromMnsAsync(string appCode, TargetEnvironment targetEnvironment, string appVersion, HttpClient? httpClient = null)
    {
        var envConfig = global::BraroNix.Configuration.Configuration.GetConfiguration(targetEnvironment);
        var uri = UrlBuilder.Combine(envConfig.MnsHostLifecycle, envConfig.MnsLifecycleUpdateCheckUrl);

        var data = new Mns2LifecycleRequest
        {
            ApplicationName = appCode,
            ApplicationVersion = string.IsNullOrEmpty(appVersion) ? SystemInfo.SystemInfo.AppVersionString : appVersion,
            OsVersion = SystemInfo.SystemInfo.OsVersionString,
            Platform = SystemInfo.SystemInfo.Platform == SystemInfo.Platform.Android ? 1 : 2,
        };

        var result = await Network.Network.PostAsync<Mns2LifecycleResponse>(uri, data, envConfig.LifecycleDataPower, customHttpClient: httpClient ?? BraroNix.InternalHttpClient);
        if (result.IsSuccess)
        {
            return result.Result;
        }

        if (result.IsSSLFailure)
        {
            Logging.Logging.InternalLog(LogLevel.Warning, $"Failed getting Mns2Lifecycle with message '{result?.ErrorMessage}' and exception '{result?.Exception?.Message}', IsPinningConfigurationExpired: {result.IsSSLFailureBecauseOfExpiredPins}");
            return new Mns2LifecycleResponse
            {
                Status = Mns2Status.Force,
                LatestVersion = SystemInfo.SystemInfo.AppVersion.ToString(),
                Message = result.IsSSLFailureBecauseOfExpiredPins
                    ? "Beveiliging van de verbinding kan niet gecontroleerd worden met deze versie van de app. Controleer of er een update van de app beschikbaar is in de store. Als er geen update beschikbaar is kan de app niet meer gebruikt worden."
                    : "Er is een onveilige verbinding geconstateerd. Gebruik een veilige verbinding zoals 4G of kijk of er een update van de app in de store staat."
            };
        }

        Logging.Logging.InternalLog(LogLevel.Warning, $"Failed getting Mns2Lifecycle with message '{result?.ErrorMessage}' and exception '{result?.Exception?.Message}'");
        return null;
    }

    /// <summary>
    /// Open the application page in the internal app store of the operating system.
    /// On iOS this will open the DBO start app, on Android it will open the Google Play store.
    /// </summary>
    /// <returns></returns>
    public static async Task OpenInternalAppStoreAsync()
    {
        if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
        {
            await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GetInternalAppStoreUriString(), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.External);
        }
        else
        {
            CrossStoreReview.Current.OpenStoreListing(Microsoft.Maui.ApplicationModel.AppInfo.PackageName);
        }
    }

    private static string GetInternalAppStoreUriString()
    {
#if ANDROID
        if (AppConfig.AppConfig.IsAvailable && AppConfig.AppConfig.TryGetValue("DboDeviceToken", out string dboToken) && !string.IsNullOrWhiteSpace(dboToken))
        {
            return string.Format(InternalAppStoreUriString, dboToken, Microsoft.Maui.ApplicationModel.AppInfo.PackageName);
        }
#endif
        return DefaultInternalAppStoreUriString;
    }
}

class Mns2LifecycleRequest
{
    [JsonProperty("applicationName")]
    public string ApplicationName { get; set; }

    [JsonProperty("applicationVersion")]
    public string ApplicationVersion { get; set; }

    [JsonProperty("osVersion")]
    public string OsVersion { get; set; }

    [JsonProperty("platform")]
    public int Platform { get; set; }
}

public class Mns2LifecycleResponse
{
    [JsonProperty("type")]
    public Mns2Status Status { get; set; }

    [JsonProperty("latestVersion")]
    public string? LatestVersion { get; set; }

    [JsonProperty("message")]
    public string? Message { get; set; }

    [JsonProperty("Message")]
    public string? ErrorMessage { get; set; }
}
