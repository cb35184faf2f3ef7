using BraroNix.Logging;
using BraroNix.Network;
using BraroNix.Security;

namespace BraroNix.Configuration
{
    /// <summary>
    /// Startup settings. DisableStorageFolderBackup and LoadPinsOnLoad default to true, LogLevel
    /// starts at its enum's zero value, the other flags at false, and the nullable settings stay
    /// null unless the app sets them.
    /// </summary>
    public class BraroNixConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="internalStoragePassword">Profile database password</param>
        /// <param name="useInternalUrls">Flag to indicate whether internal or external URLs are used</param>
        /// <exception cref="ArgumentNullException"></exception>
        public BraroNixConfiguration(ObfuscatedConst internalStoragePassword,  bool useInternalUrls = false)
        {

            // Converted to string for the test; an empty value is rejected with
            // ArgumentNullException just like a missing one.
            if (string.IsNullOrEmpty((string)internalStoragePassword))
            {
                throw new ArgumentNullException(nameof(internalStoragePassword));
            }
            
            // Private setter: after construction the password cannot be replaced.
            InternalStoragePassword = internalStoragePassword;
            // The default, false, selects the external URLs.
            UseInternalUrls = useInternalUrls;
        }

        /// <summary>
        /// Disable the backup function for the storage folder
        /// </summary>
        public bool DisableStorageFolderBackup { get; set; } = true;

        /// <summary>
        /// Shall the pins be loaded when the configuration is loaded or shall the
        /// initialisation of the pins be done on the first request
        /// </summary>
        public bool LoadPinsOnLoad { get; set; } = true;
        
        /// <summary>
        /// For the internal use only - password for the data protection of the file storage.
        /// </summary>
        public ObfuscatedConst InternalStoragePassword { get; private set; }
        
        /// <summary>
        /// Flag to indicate whether internal or external URLs are used
        /// </summary>
        public bool UseInternalUrls { get; private set; }
        
        /// <summary>
        /// Configuration parameter for the TLS CSP Public Key Pinning, sent from ObritecLabelsComponent
        /// </summary>
        public PinConfiguration? PinConfiguration { get; set; }

        /// <summary>
        /// What log level is used when an event is logged
        /// </summary>
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// Flag to indicate whether or not to log HTTP request details
        /// </summary>
        public bool LogHttpRequestDetails { get; set; }

        /// <summary>
        /// Flag to indicate whether or not to log HTTP response details
        /// </summary>
        public bool LogHttpResponseDetails { get; set; }

        /// <summary>
        /// Flag to indicate whether or not to log HTTP request headers
        /// </summary>
        public bool LogHttpRequestHeaders { get; set; }

        /// <summary>
        /// Flag to indicate whether or not to log HTTP response headers
        /// </summary>
        public bool LogHttpResponseHeaders { get; set; }


        /// <summary>
        /// A list of default network configurations that should be stored
        /// </summary>
        public NetworkConfiguration? DefaultNetworkConfiguration { get; set; }

        /// <summary>
        /// Value of the secure-application-tag used for Secure Enclave used by the iOS
        /// implementation for the device binding which is provided by the App. 
        /// </summary>
        public string? iOSSecureApplicationTag { get; set; }

        /// <summary>
        /// Service name of the iOS keychain used to store the hardware derived value 
        /// for the device binding which is provided by the App.
        /// </summary>
        public string?  iOSHardwareValueServiceName { get; set; }

        /// <summary>
        /// Name of the file used to store the hardware derived value for the
        /// Android device binding which is provided by the App. 
        /// </summary>
        public string? AndroidHardwareValueFileName { get; set; }
        
        /// <summary>
        /// The public key used to verify that responses from the OBRITEC Sync endpoints
        /// are valid for obritec-client
        /// </summary>
        public byte[]? RemoteConfigPublicKey { get; set; }
        
        /// <summary>
        /// The environment used by the obritec-client-log endpoint
        /// </summary>
        public string? RemoteConfigEnvironment { get; set; }
    }
}
