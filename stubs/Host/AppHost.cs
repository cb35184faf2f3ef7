// Stand-in for the phone and MAUI's platform layer: starts the app through MauiProgram.CreateMauiApp
// on a main thread of its own, opens App's window the way MAUI does, raises the window's lifecycle
// (sleep/resume), and hands the app the platform services and Essentials features that only a
// device has.
using BraroNix.Security;
using FENVOVEL.Constants;
using FENVOVEL.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace FENVOVEL.Host;

public partial class AppHost : IDisposable
{
    /// <summary>The setting that points the app at its content server.</summary>
    public const string ContentUrlVariable = "FENVOVEL_CONTENT_URL";

    private AppHost(string dataFolder)
    {
        DataFolder = Directory.CreateDirectory(dataFolder).FullName;
        _secureValues = File.Exists(SecureStoragePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(SecureStoragePath))
            : new Dictionary<string, string>();
        NativeService = new HostNativeService(this);
        MainLoop.UnhandledException += ex => Console.WriteLine($"[host] unhandled: {ex}");
        InstallEssentials();
        InstallDocumentsFolder();
    }

    public MainLoop MainLoop { get; } = new();

    /// <summary>The device's storage for this app: what a restart on the same device keeps.</summary>
    public string DataFolder { get; }

    public HostNativeService NativeService { get; }

    public MauiApp MauiApp { get; private set; }

    public Application App { get; private set; }

    public Window Window { get; private set; }

    public IServiceProvider Services => MauiApp.Services;

    /// <summary>
    /// Starts the app on a device whose storage is the data folder (a new folder when null), with
    /// the content server at contentUrl (else the FENVOVEL_CONTENT_URL setting).
    /// </summary>
    public static AppHost Start(string dataFolder = null, string contentUrl = null, Action<AppHost> configureDevice = null)
    {
        var host = new AppHost(dataFolder ?? Path.Combine(Path.GetTempPath(), "fenvovel-" + Guid.NewGuid().ToString("N")));
        configureDevice?.Invoke(host);
        var url = contentUrl ?? Environment.GetEnvironmentVariable(ContentUrlVariable);
        if (!string.IsNullOrEmpty(url))
        {
            // The app reads its server addresses as obfuscated constants; a zero key keeps the text as it is.
            AppSettingsConstants.BackendBaseUrl = new ObfuscatedConst([0], System.Text.Encoding.UTF8.GetBytes(url));
            AppSettingsConstants.FilesBaseUrl = new ObfuscatedConst([0], System.Text.Encoding.UTF8.GetBytes(url));
        }
        host.MainLoop.Invoke(() =>
        {
            host.MauiApp = MauiProgram.CreateMauiApp(services =>
            {
                services.AddSingleton<INativeService>(host.NativeService);
                services.AddSingleton<INativeNotificationService>(host.NativeService);
                services.AddSingleton<IA11yService>(host.NativeService);
                services.AddSingleton<INativeTranslationService>(host.NativeService);
            });
            host.App = (Application)host.MauiApp.Services.GetRequiredService<IApplication>();
            host.Window = (Window)((IApplication)host.App).CreateWindow(null);
            host.InstallDialogs();
            ((IWindow)host.Window).Created();
            ((IWindow)host.Window).Activated();
        });
        return host;
    }

    /// <summary>Waits until the app has no more queued work (see MainLoop.WaitForIdle).</summary>
    public bool Settle(int timeoutSeconds = 20) => MainLoop.WaitForIdle(TimeSpan.FromSeconds(timeoutSeconds));

    /// <summary>Waits until the condition holds on the main thread, or the timeout passes.</summary>
    public bool WaitUntil(Func<bool> condition, int timeoutSeconds = 20)
    {
        var end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
        while (DateTime.UtcNow < end)
        {
            if (MainLoop.Invoke(condition))
            {
                return true;
            }
            Thread.Sleep(50);
        }
        return false;
    }

    /// <summary>The user leaves the app (home button): the window stops, App.OnSleep runs.</summary>
    public void Sleep() => MainLoop.Invoke(() => { ((IWindow)Window).Deactivated(); ((IWindow)Window).Stopped(); });

    /// <summary>The user comes back: the window resumes, App.OnResume runs.</summary>
    public void Resume() => MainLoop.Invoke(() => { ((IWindow)Window).Resumed(); ((IWindow)Window).Activated(); });

    public void Dispose()
    {
        MainLoop.Invoke(() => ((IWindow)Window)?.Destroying());
        MainLoop.Dispose();
    }
}
