using FENVOVEL.Host;
using NavigationType = FENVOVEL.Models.Enums.NavigationType;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.ViewModels;
using Microsoft.Maui.Networking;
using Stubs;

// One app at a time: MAUI's current application, dispatcher and Essentials are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENVOVEL.Tests;

/// <summary>
/// The app started from MauiProgram.CreateMauiApp on the host stand-in, against the content server
/// stand-in serving a copy of the sample data.
/// </summary>
public sealed class TestApp : IDisposable
{
    public TestApp(bool online = true, string dataFolder = null, Action<AppHost> configureDevice = null)
    {
        ContentFolder = ContentServer.CopyDataFolder(Path.Combine(Path.GetTempPath(), "fenvovel-content-" + Guid.NewGuid().ToString("N")));
        Server = ContentServer.Start(ContentFolder, 0);
        Host = AppHost.Start(dataFolder, Server.BaseUrl, device =>
        {
            device.NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
            configureDevice?.Invoke(device);
        });
        Host.Settle();
    }

    public string ContentFolder { get; }

    public ContentServer Server { get; }

    public AppHost Host { get; }

    public T Get<T>() => Host.Services.GetRequiredService<T>();

    public string Screen() => Host.Screen();

    /// <summary>
    /// Where the start-up's continuation goes once the lifecycle check passes: the main tabs. A
    /// returning user has seen the welcome and the new-notifications popups.
    /// </summary>
    public void OpenMainTabs(bool returningUser = false)
    {
        if (returningUser)
        {
            Get<ISettingsService>().IsFirstTimeSetupCompleted = true;
            Get<ISettingsService>().HasNotificationPopupBeenShown = true;
        }
        Navigate(nav => nav.NavigateAsync<MainTabbedViewModel>(NavigationType.RootView));
    }

    public void Navigate(Func<INavigationService, Task> navigate)
    {
        Host.MainLoop.InvokeAsync(() => navigate(Get<INavigationService>()));
        Host.Settle();
    }

    /// <summary>Runs on the main thread, then lets the app settle.</summary>
    public void Do(Func<Task> action)
    {
        Host.MainLoop.InvokeAsync(action);
        Host.Settle();
    }

    public void Dispose()
    {
        Host.Dispose();
        Server.Dispose();
    }
}
