// Stand-in for the NuGet package Plugin.Firebase (RemoteConfig part): serves remote config values
// without Firebase. The run sets what the "server" holds (SetServerValues) and the in-app defaults
// (SetDefaults); FetchAndActivateAsync makes the server values active; GetString reads active values,
// then defaults, then "" (Firebase's value for a string key that is set nowhere).
namespace Plugin.Firebase.RemoteConfig;

public interface IFirebaseRemoteConfig
{
    Task EnsureInitializedAsync();

    /// <summary>Fetches the server's values and makes them the active ones.</summary>
    Task FetchAndActivateAsync();

    string GetString(string key);

    /// <summary>Sets the in-app default values, used for keys that have no active value.</summary>
    void SetDefaults(IDictionary<string, string> defaults);

    /// <summary>Sets the values the next fetch receives, as the Firebase console would hold them.</summary>
    void SetServerValues(IDictionary<string, string> values);
}

public static class CrossFirebaseRemoteConfig
{
    static readonly Lazy<IFirebaseRemoteConfig> _current = new(() => new FirebaseRemoteConfigImplementation());

    /// <summary>True, so the callers run through; values come from what the run sets.</summary>
    public static bool IsSupported => true;

    public static IFirebaseRemoteConfig Current => _current.Value;
}

public class FirebaseRemoteConfigImplementation : IFirebaseRemoteConfig
{
    readonly object _lock = new();
    Dictionary<string, string> _server = new();
    Dictionary<string, string> _active = new();
    Dictionary<string, string> _defaults = new();

    public bool IsInitialized { get; private set; }

    public Task EnsureInitializedAsync()
    {
        IsInitialized = true;
        return Task.CompletedTask;
    }

    public Task FetchAndActivateAsync()
    {
        lock (_lock)
            _active = new Dictionary<string, string>(_server);
        return Task.CompletedTask;
    }

    public string GetString(string key)
    {
        lock (_lock)
        {
            if (key != null && _active.TryGetValue(key, out var value))
                return value ?? "";
            if (key != null && _defaults.TryGetValue(key, out var fallback))
                return fallback ?? "";
            return "";
        }
    }

    public void SetDefaults(IDictionary<string, string> defaults)
    {
        lock (_lock)
            _defaults = new Dictionary<string, string>(defaults ?? new Dictionary<string, string>());
    }

    public void SetServerValues(IDictionary<string, string> values)
    {
        lock (_lock)
            _server = new Dictionary<string, string>(values ?? new Dictionary<string, string>());
    }
}
