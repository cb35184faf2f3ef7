/*
 * Exposes one Invite-style device-binding instance through static members, following the Direct
 * class but adding user operations. InitializeAsync stores the instance in a static field.
 * IsRegistered and each async member pass that field through an InternalHelpers check first. The
 * user calls then validate their own inputs and forward to the instance: requesting an activation
 * code, activating with an email and code, and registering or deregistering. The last two run only
 * when the instance holds a signing private key.
 */
using BraroNix.Authentication;
using BraroNix.Configuration;
using BraroNix.DeviceBinding.Results;
using BraroNix.Internal;
using BraroNix.Logging;

using System;
using System.Threading.Tasks;

#nullable enable
namespace BraroNix.DeviceBinding
{
    public static class Invite
    {
        private static DeviceBindingInstance? _deviceBinding;

        public static bool IsInitialized => _deviceBinding != null;

        /*
         * Device
         */
        public static bool IsRegistered => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(Invite), _deviceBinding, _deviceBinding?.IsRegistered ?? false);

        /// <summary>
        /// Unlike Direct, privateKey may be null or empty and is not checked here; only appId is
        /// required. A repeat call logs a warning and does nothing, and an empty appId throws
        /// before the field is set.
        /// </summary>
        public static Task InitializeAsync(TargetEnvironment targetEnvironment, string appId, string? privateKey)
        {
            if (_deviceBinding != null)
                Logging.Logging.InternalLog(LogLevel.Warning, "Invite has already been initialized, calling this method again will not do anything.");
            else
            {
                if (string.IsNullOrEmpty(appId))
                    throw new ArgumentNullException(nameof(appId), "App ID is a required parameter");

                _deviceBinding = new DeviceBindingInstance(DeviceBindingInstance.DeviceBindingStyle.Invite, targetEnvironment, appId, privateKey);
                return _deviceBinding.InitializeAsync();
            }

            return Task.CompletedTask;
        }

        public static Task<AccessTokenResult> GetAccessTokenAsync()
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Invite), _deviceBinding);
            return _deviceBinding!.GetAccessTokenAsync();
        }

        /*
         * User
         */
        public static Task<State> RegisterUserAsync(string emailAddress)
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Invite), _deviceBinding);

            // The signing-key check runs before the email check, so a call on an instance without
            // a key throws InvalidOperationException even when the email is also empty.
            if (string.IsNullOrEmpty(_deviceBinding!.SigningPrivateKey))
                throw new InvalidOperationException("This function can only be called if the component has been initialized with a valid EC Private Key");

            if (string.IsNullOrEmpty(emailAddress))
                throw new ArgumentNullException(nameof(emailAddress), "Email is a required parameter");

            return _deviceBinding!.RegisterAsync(emailAddress);
        }

        /// <summary>
        /// apiVersion defaults to V1 and is passed unchanged to StartEnrollmentAsync. Neither this
        /// method nor RequestActivationCodeAsync needs the signing private key.
        /// </summary>
        public static Task<State> ActivateUserAsync(string emailAddress, string activationCode, ApiVersion apiVersion = ApiVersion.V1)
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Invite), _deviceBinding);

            if (string.IsNullOrEmpty(emailAddress))
                throw new ArgumentNullException(nameof(emailAddress), "Email is a required parameter");

            if (string.IsNullOrEmpty(activationCode))
                throw new ArgumentNullException(nameof(activationCode), "Activation Code is a required parameter");

            return _deviceBinding!.StartEnrollmentAsync(emailAddress, activationCode, apiVersion);
        }

        /// <summary>
        /// Takes no email, but requires the same signing private key as RegisterUserAsync.
        /// </summary>
        public static Task<State> DeregisterUserAsync()
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Invite), _deviceBinding);

            if (string.IsNullOrEmpty(_deviceBinding!.SigningPrivateKey))
                throw new InvalidOperationException("This function can only be called if the component has been initialized with a valid EC Private Key");

            return _deviceBinding!.DeregisterAsync();
        }

        public static Task<State> RequestActivationCodeAsync(string emailAddress)
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Invite), _deviceBinding);

            if (string.IsNullOrEmpty(emailAddress))
                throw new ArgumentNullException(nameof(emailAddress), "Email is a required parameter");

            return _deviceBinding!.RequestActivationCodeAsync(emailAddress);
        }
    }
}
#nullable restore
