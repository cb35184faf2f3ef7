using BraroNix.Configuration;
using BraroNix.Logging;
using BraroNix.Network;
using BraroNix.Exceptions;
using System.Net.Http;
using BraroNix.Database;
using BraroNix.Security;
using BraroNix.Internal;
using BraroNix.RemoteConfig;

namespace BraroNix
{
    /// <summary>
    /// BraroNix SDK initialization
    /// 
    /// This static class contains methods to initialize the BraroNix SDK, both on Android and Apple platforms.
    /// </summary>
    /// <remarks>BraroNix combines the maximum security offered by the products with maintenance free integration with the apps. (Any changes in the products will automatically be reflected within the apps after an app restart)</remarks>
    public static class BraroNix
    {

        /// <summary>
        /// Holds the single SDK instance; every accessor below throws through
        /// ReturnValueOrThrowIfNotInitialized while it is null.
        /// </summary>
        private static BraroNixInstance? _braroNix; // NULL by default, only set after initialization

#if ANDROID
        internal static Android.App.Activity CurrentActivity => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _braroNix, _braroNix?.CurrentActivity);
        internal static Android.Content.Context CurrentContext => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _braroNix, _braroNix?.CurrentContext);

        /// <summary>
        /// Has no null guard, so it must only run after Initialize has created the instance; the
        /// lifecycle hooks are registered after Initialize for that reason.
        /// </summary>
        internal static void SetCurrentActivity(Android.App.Activity activity) => _braroNix.CurrentActivity = activity;
#endif

        /// <summary>
        /// IsInitialized
        /// 
        /// Confirm BraroNix has been initialized
        /// </summary>
        public static bool IsInitialized => _braroNix?.IsInitialized ?? false;

        /// <summary>
        /// ActivePins
        /// 
        /// Returns all pins that are being used
        /// </summary>
        public static IList<PinEntry> ActivePins => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _braroNix, _braroNix?.ActivePins);

        /// <summary>
        /// Internal HttpClient for BraroNix
        /// </summary>
        internal static HttpClient InternalHttpClient => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _braroNix, _braroNix?.InternalHttpClient);

        /// <summary>
        /// Internal Database instance for BraroNix
        /// </summary>
        internal static InternalDatabase InternalDatabase => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _braroNix, _braroNix?.InternalDatabase);

        /// <summary>
        /// Internal Network configuration
        /// 
        /// Can only be overriden by the library. User configuration is available at Network.DefaultNetworkConfiguration
        /// </summary>
        internal static NetworkConfiguration InternalNetworkConfiguration => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _braroNix, _braroNix?.InternalNetworkConfiguration);

        /// <summary>
        /// These statics are assigned by the BraroNixInstance constructor, not here, so they
        /// stay null until Initialize has run.
        /// </summary>
        internal static BraroNixConfiguration BraroNixConfiguration { get; set; }
        internal static PinConfiguration PinConfiguration { get; set; }
        internal static ILogger Logger { get; set; }
        internal static LogLevel LogLevel { get; set; }
        /// <summary>
        /// Pinned in CreatePinConfiguration without subdomains, so only this exact host uses that
        /// thumbprint.
        /// </summary>
        internal static string SSLPinningDomain => "pinning.example";

        /// <summary>
        /// Initialize BraroNix SDK from code.
        /// 
        /// Initialize on Apple platforms from anywhere your app logic permits.
        /// On Android, initialize as early as possible (i.e. Application OnCreate).
        /// </summary>
        /// <param name="configuration">BraroNix configuration</param>
        /// <param name="logger">Optional logger to receive log messages from BraroNix</param>
        public static void Initialize(BraroNixConfiguration configuration, ILogger? logger = null)
        {
            if(configuration == null) throw new ArgumentNullException(nameof(configuration));

            // A second call never rebuilds storage, pins or clients; the first configuration stays
            // in force.
            if (_braroNix == null)
            {
                _braroNix = new BraroNixInstance(configuration, logger);
            }
            else
            {
                Logging.Logging.InternalLog(LogLevel.Info, "BraroNix has already been initialized, calling this method again will only update the logger.");
                // Replaces the logger even with null, which silences logging that an earlier call
                // had set up.
                Logger = logger;
            }
        }

        /// <summary>
        /// LoadPinsFromRemoteConfig
        /// 
        /// Loads pins from Remote Config, this method can only be called after initialization
        /// </summary>
        /// <returns>Task</returns>
        public static async Task LoadPinsFromRemoteConfig() => await PinConfiguration.InitializeFromRemoteConfig(environment: BraroNixConfiguration.RemoteConfigEnvironment);
    }
}
