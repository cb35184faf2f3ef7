/*
 * Exposes one Direct-style device-binding instance through static members, so the whole process
 * shares the single instance held in a static field. InitializeAsync must run first. IsRegistered
 * and each async operation pass that field through an InternalHelpers check before using it, then
 * forward to the instance.
 */
using BraroNix.Configuration;
using BraroNix.DeviceBinding.Results;
using BraroNix.Authentication;
using BraroNix.Internal;
using BraroNix.Logging;

using System;
using System.Threading.Tasks;

#nullable enable
namespace BraroNix.DeviceBinding
{
    public static class Direct
    {
        private static DeviceBindingInstance? _deviceBinding;

        public static bool IsInitialized => _deviceBinding != null;

        /*
         * Registration
         */
        public static bool IsRegistered => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(Direct), _deviceBinding, _deviceBinding?.IsRegistered ?? false);

        /// <summary>
        /// Only the first call validates and builds the instance; later calls log a warning and
        /// return a completed task, even with different arguments. Both argument checks run before
        /// the field is assigned, so an empty appId or privateKey leaves the class uninitialized
        /// and a later call can try again.
        /// </summary>
        public static Task InitializeAsync(TargetEnvironment targetEnvironment, string appId, string privateKey)
        {
            if (_deviceBinding != null)
                Logging.Logging.InternalLog(LogLevel.Warning, "Direct has already been initialized, calling this method again will not do anything.");
            else
            {
                if (string.IsNullOrEmpty(appId))
                    throw new ArgumentNullException(nameof(appId), "App ID is a required parameter");

                if (string.IsNullOrEmpty(privateKey))
                    throw new ArgumentNullException(nameof(privateKey), "Private key is a required parameter");

                _deviceBinding = new DeviceBindingInstance(DeviceBindingInstance.DeviceBindingStyle.Direct, targetEnvironment, appId, privateKey);
                return _deviceBinding.InitializeAsync();
            }

            return Task.CompletedTask;
        }

        public static Task<AccessTokenResult> GetAccessTokenAsync()
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Direct), _deviceBinding);
            // The ! operator adds no runtime check, so this call depends on the helper call above
            // for a set field.
            return _deviceBinding!.GetAccessTokenAsync();
        }

        public static Task<State> RegisterDeviceAsync()
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Direct), _deviceBinding);
            return _deviceBinding!.RegisterAsync("");
        }

        public static Task<State> DeregisterDeviceAsync()
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Direct), _deviceBinding);
            return _deviceBinding!.DeregisterAsync();
        }
    }
}
#nullable restore
