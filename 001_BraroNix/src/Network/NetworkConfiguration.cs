using System;

namespace BraroNix.Network
{
    /// <summary>
    /// Provides the configuration options for the network requests.
    /// </summary>
    public class NetworkConfiguration
    {
        /// <summary>
        /// Gets or sets a value that controls the amount of time to wait until a request times out.
        /// </summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Gets or sets a value that controls whether the network request should automatically follow redirects.
        /// </summary>
        public bool AllowAutoRedirect { get; set; } = true;

        /// <summary>
        /// Gets or sets a value that controls whether the network request should disable caching.
        /// </summary>
        public bool DisableCaching { get; set; } = true;
    }
}
