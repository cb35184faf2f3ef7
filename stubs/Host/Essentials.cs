// Stand-in for the phone's side of MAUI Essentials: the features the app calls, installed through
// MAUI's own SetCurrent/SetDefault hooks. Device state lives in the run's folder; what the app asks
// the device to do (open a link, share, call, mail, show a map, copy) is recorded and printed.
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace FENVOVEL.Host;

public partial class AppHost : IConnectivity, IFileSystem, ISecureStorage, IDeviceInfo, IAppInfo, IDeviceDisplay, IVersionTracking,
    ILauncher, IBrowser, IShare, IClipboard, IEmail, IPhoneDialer, IMap
{
    private readonly Dictionary<string, string> _secureValues;
    private NetworkAccess _networkAccess = NetworkAccess.Internet;

    /// <summary>What the app asked the device to do, in order (e.g. "Share: text").</summary>
    public List<string> Requests { get; } = new();

    /// <summary>URI schemes that an installed app can open (tel, mailto, https, ... are always there).</summary>
    public HashSet<string> InstalledSchemes { get; } = new(StringComparer.OrdinalIgnoreCase) { "tel", "mailto", "http", "https", "geo", "market" };

    public string ClipboardText { get; private set; }

    internal void Record(string request)
    {
        Requests.Add(request);
        Console.WriteLine($"[device] {request}");
    }

    private static void Install(Type feature, string hook, object implementation) =>
        feature.GetMethod(hook, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, [implementation]);

    private void InstallEssentials()
    {
        Install(typeof(Connectivity), "SetCurrent", this);
        Install(typeof(FileSystem), "SetCurrent", this);
        Install(typeof(SecureStorage), "SetDefault", this);
        Install(typeof(DeviceInfo), "SetCurrent", this);
        Install(typeof(AppInfo), "SetCurrent", this);
        Install(typeof(DeviceDisplay), "SetCurrent", this);
        Install(typeof(VersionTracking), "SetDefault", this);
        Install(typeof(Launcher), "SetDefault", this);
        Install(typeof(Browser), "SetDefault", this);
        Install(typeof(Share), "SetDefault", this);
        Install(typeof(Clipboard), "SetDefault", this);
        Install(typeof(Email), "SetDefault", this);
        Install(typeof(PhoneDialer), "SetDefault", this);
        Install(typeof(Map), "SetDefault", this);
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, [(Func<bool>)(() => MainLoop.IsMainThread), (Action<Action>)(action => MainLoop.Dispatch(action))]);
        Microsoft.Maui.Dispatching.DispatcherProvider.SetCurrent(MainLoop);
    }

    // Connectivity: switchable by the run.
    public NetworkAccess NetworkAccess
    {
        get => _networkAccess;
        set
        {
            _networkAccess = value;
            MainLoop.Dispatch(() => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(value, ConnectionProfiles)));
        }
    }
    public IEnumerable<ConnectionProfile> ConnectionProfiles => _networkAccess == NetworkAccess.Internet ? [ConnectionProfile.WiFi] : [];
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

    // File system: a folder of the run.
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(DataFolder, "cache")).FullName;
    public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(DataFolder, "data")).FullName;
    /// <summary>
    /// Package files are read from the program's output folder in this stub, while MAUI reads them
    /// from the installed app package.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));

    // Secure storage: kept in a file of the run's folder, so it lasts over a restart.
    private string SecureStoragePath => Path.Combine(DataFolder, "securestorage.json");
    public Task<string> GetAsync(string key) => Task.FromResult(_secureValues.GetValueOrDefault(key));
    public Task SetAsync(string key, string value)
    {
        _secureValues[key] = value;
        File.WriteAllText(SecureStoragePath, JsonConvert.SerializeObject(_secureValues));
        return Task.CompletedTask;
    }
    public bool Remove(string key) => _secureValues.Remove(key);
    public void RemoveAll() => _secureValues.Clear();

    // The device: an Android phone.
    public string Model => "Host";
    public string Manufacturer => "FENVOVEL";
    public string Name => "Host";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;

    // The app as installed.
    public string PackageName => "nl.fenvovel.app";
    string IAppInfo.Name => "FENVOVEL";
    string IAppInfo.VersionString => "1.0.0";
    Version IAppInfo.Version => new(1, 0, 0);
    public string BuildString => "1";
    public AppTheme RequestedTheme { get; set; } = AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    public void ShowSettingsUI() => Record("ShowSettingsUI");

    // The display.
    public bool KeepScreenOn { get; set; }
    /// <summary>
    /// This stub always reports a fixed portrait phone display, unlike MAUI, which reports the
    /// device's actual display.
    /// </summary>
    public DisplayInfo MainDisplayInfo => new(1080, 2340, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
    public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

    // Version tracking: this version, launched as often as the run starts the app.
    public void Track() { }
    public bool IsFirstLaunchEver { get; set; } = true;
    public bool IsFirstLaunchForCurrentVersion => IsFirstLaunchEver;
    public bool IsFirstLaunchForCurrentBuild => IsFirstLaunchEver;
    public string CurrentVersion => "1.0.0";
    public string CurrentBuild => "1";
    public string PreviousVersion => null;
    public string PreviousBuild => null;
    public string FirstInstalledVersion => "1.0.0";
    public string FirstInstalledBuild => "1";
    public IReadOnlyList<string> VersionHistory => ["1.0.0"];
    public IReadOnlyList<string> BuildHistory => ["1"];
    /// <summary>
    /// Both ignore their argument and answer IsFirstLaunchEver, unlike MAUI, which answers true
    /// only for the current version or build on its first launch.
    /// </summary>
    public bool IsFirstLaunchForVersion(string version) => IsFirstLaunchEver;
    public bool IsFirstLaunchForBuild(string build) => IsFirstLaunchEver;

    // What the app asks the device to do.
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(InstalledSchemes.Contains(uri.Scheme));
    public Task<bool> OpenAsync(Uri uri)
    {
        Record($"Launcher: {uri}");
        return Task.FromResult(InstalledSchemes.Contains(uri.Scheme));
    }
    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        Record($"Launcher file: {request.File?.FullPath}");
        return Task.FromResult(true);
    }
    /// <summary>
    /// This works like OpenAsync, so a URI whose scheme no installed app takes is still recorded;
    /// MAUI's TryOpenAsync first checks whether the URI can be opened and opens nothing when it
    /// cannot.
    /// </summary>
    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        Record($"Browser: {uri}");
        return Task.FromResult(true);
    }
    public Task RequestAsync(ShareTextRequest request)
    {
        Record($"Share: {request.Title} | {request.Text} | {request.Uri}");
        return Task.CompletedTask;
    }
    public Task RequestAsync(ShareFileRequest request)
    {
        Record($"Share file: {request.File?.FullPath}");
        return Task.CompletedTask;
    }
    public Task RequestAsync(ShareMultipleFilesRequest request)
    {
        Record($"Share files: {string.Join(", ", request.Files.Select(x => x.FullPath))}");
        return Task.CompletedTask;
    }
    public bool HasText => ClipboardText != null;
    public Task SetTextAsync(string text)
    {
        ClipboardText = text;
        Record($"Clipboard: {text}");
        ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }
    public Task<string> GetTextAsync() => Task.FromResult(ClipboardText);
    public event EventHandler<EventArgs> ClipboardContentChanged;
    public bool IsComposeSupported => true;
    public Task ComposeAsync(EmailMessage message)
    {
        Record($"Email: {string.Join(";", message?.To ?? [])} | {message?.Subject}");
        return Task.CompletedTask;
    }
    public bool IsSupported => true;
    /// <summary>
    /// Any number, even null or empty, is recorded here, while MAUI's dialer throws for a null or
    /// empty number.
    /// </summary>
    public void Open(string number) => Record($"Call: {number}");
    public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
    {
        Record($"Map: {latitude.ToString(System.Globalization.CultureInfo.InvariantCulture)},{longitude.ToString(System.Globalization.CultureInfo.InvariantCulture)} {options?.Name}");
        return Task.CompletedTask;
    }
    public Task OpenAsync(Placemark placemark, MapLaunchOptions options)
    {
        Record($"Map: {placemark?.Thoroughfare} {placemark?.Locality} {options?.Name}");
        return Task.CompletedTask;
    }
    /// <summary>
    /// This stub always gives true, while MAUI gives false when no map app can open the location.
    /// </summary>
    public Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options) => OpenAsync(latitude, longitude, options).ContinueWith(_ => true);
    public Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options) => OpenAsync(placemark, options).ContinueWith(_ => true);
}
