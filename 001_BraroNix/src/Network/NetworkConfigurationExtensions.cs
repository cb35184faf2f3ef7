using System;

namespace BraroNix.Network
{
    public static class NetworkConfigurationExtensions
    {
        /// <summary>
        /// Create a copy of the network configuration instance.
        /// This is to make them fully independent instances.
        /// </summary>
        /// <param name="networkConfiguration"></param>
        /// <returns></returns>
        public static NetworkConfiguration DeepCopy(this NetworkConfiguration networkConfiguration)
        {
            // Each field is rebuilt on the new instance, so changing the copy's timeout, redirect
            // or caching setting never alters the source configuration. A null source throws when
            // its Timeout is read.
            return new NetworkConfiguration()
            {
                Timeout = TimeSpan.FromSeconds(networkConfiguration.Timeout.TotalSeconds),
                AllowAutoRedirect = networkConfiguration.AllowAutoRedirect,
                DisableCaching = networkConfiguration.DisableCaching,
            };
        }
    }
}
