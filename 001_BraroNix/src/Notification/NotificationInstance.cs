/*
 * Keeps one device's push-notification registration, mirrored between in-memory fields and four
 * SecureValueStorage entries. InitializeAsync opens the storages, loads the saved token, user key,
 * topics and registered flag into the fields, and picks the configuration for the target
 * environment. RegisterAsync and DeregisterAsync share one semaphore, so at most one of them runs
 * at a time. Each sends a request built from that configuration and the app id, and changes the
 * fields and storage only when the response reports success. SendNotificationAsync posts a
 * notification with the send credentials and either returns the parsed response or throws.
 */
using BraroNix.Configuration;
using BraroNix.Exceptions;
using BraroNix.Internal;
using BraroNix.Logging;
using BraroNix.Network;
using BraroNix.Notification.SendV2;
using BraroNix.Notification.Shared.Enum;
using BraroNix.Security;
using BraroNix.SystemInfo;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BraroNix.Notification
{
    class NotificationInstance
    {
        /// <summary>
        /// In-memory copies of the stored registration state. They are loaded in InitializeAsync
        /// and changed only after a successful register or deregister call.
        /// </summary>
        private string _userKey;
        private List<string> _topics;
        private bool _isRegistered;

        private Configuration.Configuration _configuration;
        private string _appId;
        /// <summary>
        /// Joined as "user:password" in SendNotificationAsync; with both defaults left empty the
        /// string is just ":".
        /// </summary>
        private string _mnsSendUser;
        private string _mnsSendPassword;

        internal static NotificationInstance Instance => _instance.Value;
        /// <summary>
        /// Lazy with its default mode builds the instance once, even when first reached from
        /// several threads.
        /// </summary>
        private static readonly Lazy<NotificationInstance> _instance = new Lazy<NotificationInstance>(() => { return new NotificationInstance(); });

        private string _notificationToken;
        /// <summary>
        /// Null until InitializeAsync creates each one under its fixed key. Code that touches them
        /// before initialization has nothing to write to.
        /// </summary>
        private SecureValueStorage<string> _secureValueStorageToken;
        private SecureValueStorage<string> _secureValueStorageUser;
        private SecureValueStorage<bool> _secureValueStorageIsRegistered;
        private SecureValueStorage<List<string>> _secureValueStorageTopics;

        /// <summary>
        /// Serialises InitializeAsync, so two concurrent calls cannot both pass the IsInitialized
        /// check and open the storages twice.
        /// </summary>
        private readonly SemaphoreSlim _initializeSemaphoreSlim = new SemaphoreSlim(1);
        private readonly SemaphoreSlim _registerSemaphoreSlim = new SemaphoreSlim(1);
        /// <summary>
        /// Holds a token set before initialization, since the storage it belongs in does not exist
        /// yet.
        /// </summary>
        private string _preinitializedNotificationToken;

        private NotificationInstance() { }

        public bool IsInitialized { get; private set; } = false;
        public string NotificationToken
        {
            get => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(Notification), IsInitialized, _notificationToken);
            set
            {
                if (!IsInitialized)
                {
                    _preinitializedNotificationToken = value;
                    Logging.Logging.InternalLog(LogLevel.Info, $"PreinitializedNotificationToken set to {value}");
                    return;
                }

                _notificationToken = value;
                Logging.Logging.InternalLog(LogLevel.Info, $"{nameof(NotificationToken)} set to {value}");
                // The storage write is started but not awaited, so the setter returns before the
                // stored value is updated.
                _ = _secureValueStorageToken.SetValueAsync(value);
            }
        }
        public bool IsRegistered => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(Notification), IsInitialized, _isRegistered);
        public string UserKey => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(Notification), IsInitialized, _userKey);
        public IReadOnlyList<string> Topics => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(Notification), IsInitialized, _topics);

        public async Task InitializeAsync(TargetEnvironment targetEnvironment, string appId, string mnsSendUser = "", string mnsSendPassword = "")
        {
            // Checked before taking the semaphore, so a blank appId throws even when the instance
            // is already initialized.
            if (string.IsNullOrWhiteSpace(appId))
            {
                throw new ArgumentNullException(nameof(appId), $"{nameof(appId)} is a required parameter");
            }

            await _initializeSemaphoreSlim.WaitAsync();
            try
            {
                if (IsInitialized)
                {
                    Logging.Logging.InternalLog(LogLevel.Warning, $"{nameof(Notification)} has already been initialized, calling this method again will not do anything.");
                    return;
                }

                _secureValueStorageToken = SecureValueStorage<string>.Initialize("NotificationTokenKey");
                _secureValueStorageUser = SecureValueStorage<string>.Initialize("NotificationUserKey");
                _secureValueStorageIsRegistered = SecureValueStorage<bool>.Initialize("NotificationRegistered");
                _secureValueStorageTopics = SecureValueStorage<List<string>>.Initialize("NotificationTopics");

                // A token set before initialization replaces any stored token. A null or
                // whitespace one leaves the stored value in place.
                if (!string.IsNullOrWhiteSpace(_preinitializedNotificationToken))
                {
                    await _secureValueStorageToken.SetValueAsync(_preinitializedNotificationToken);
                }

                // Read after the write above, so _notificationToken ends up as the pre-initialized
                // token when one was given.
                _notificationToken = await _secureValueStorageToken.GetValueAsync();
                _userKey = await _secureValueStorageUser.GetValueAsync();
                _topics = await _secureValueStorageTopics.GetValueAsync();
                _isRegistered = await _secureValueStorageIsRegistered.GetValueAsync();

                _appId = appId;
                _mnsSendUser = mnsSendUser;
                _mnsSendPassword = mnsSendPassword;

                // TargetEnvironment.None is treated as Tst, so a caller that never picks an
                // environment gets the test configuration.
                _configuration = Configuration.Configuration.GetConfiguration(targetEnvironment == TargetEnvironment.None ? TargetEnvironment.Tst : targetEnvironment);

                // Set only after every step above has finished. If a storage call throws, the
                // finally block still releases the semaphore, the instance stays uninitialized,
                // and a later call starts over.
                IsInitialized = true;
            }
            finally
            {
                _initializeSemaphoreSlim.Release();
            }
        }

        public async Task<bool> RegisterAsync(string userKey = null, List<string> topics = null)
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Notification), IsInitialized);

            // The token is checked before the semaphore is taken. Waiting for a running Deregister
            // therefore does not re-check it.
            if (string.IsNullOrWhiteSpace(NotificationToken))
            {
                throw new InvalidOperationException("No Notificationtoken available.");
            }

            await _registerSemaphoreSlim.WaitAsync();
            try
            {
                // Whitespace-only or null keys become null and others are trimmed. For example "
                // user1 " becomes "user1" and "   " becomes null.
                var sanitizedUserKey = string.IsNullOrWhiteSpace(userKey) ? null : userKey.Trim();
                var registerV3RequestPath = UrlBuilder.Combine(_configuration.MnsHostRegister, _configuration.MnsRegisterV3Path, _appId);
                var registerV3Request = new RegisterV3Request
                {
                    DeviceToken = NotificationToken,
                    OperatingSystem = SystemInfo.SystemInfo.Platform.ToString(),
                    OperatingSystemVersion = SystemInfo.SystemInfo.OsVersion.ToString(),
                    AppVersion = SystemInfo.SystemInfo.AppVersion.ToString(),
                    Topics = topics,
                    Username = sanitizedUserKey
                };

                // The third argument fills PutAsync's appAuthorizationUsernameAndPassword slot.
                // The type argument only shapes the returned NetworkResponse; success is judged by
                // IsSuccess.
                var registerResponse = await Network.Network.PutAsync<System.Net.Http.HttpResponseMessage>(registerV3RequestPath, registerV3Request, _configuration.NotificationRegisterDataPower);

                if (registerResponse.IsSuccess)
                {
                    // The fields change before the storage writes. If a write throws, memory
                    // already shows the device as registered while storage may not.
                    _isRegistered = true;
                    _userKey = sanitizedUserKey;
                    _topics = topics;

                    await _secureValueStorageIsRegistered.SetValueAsync(true);
                    await _secureValueStorageUser.SetValueAsync(sanitizedUserKey);
                    await _secureValueStorageTopics.SetValueAsync(topics);

                    Logging.Logging.InternalLog(LogLevel.Info, $"Device has been registered");
                    return true;
                }

                // A failed request is logged and reported as false rather than thrown.
                Logging.Logging.InternalLog(LogLevel.Error, $"Failed registering device: Status ({registerResponse?.StatusCode}), Error ({registerResponse?.ErrorMessage}) Exception ({registerResponse?.Exception?.Message})");
                return false;
            }
            finally
            {
                _registerSemaphoreSlim.Release();
            }
        }

        public async Task<bool> DeregisterAsync(DeregisterType deregisterType = DeregisterType.DeviceToken)
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Notification), IsInitialized);

            // Each type needs its own value: a token for DeviceToken and a non-blank UserKey for
            // Username.
            if (deregisterType == DeregisterType.DeviceToken && string.IsNullOrWhiteSpace(NotificationToken))
            {
                throw new InvalidOperationException("No Notificationtoken available.");
            }

            if (deregisterType == DeregisterType.Username && string.IsNullOrWhiteSpace(UserKey))
            {
                throw new InvalidOperationException($"No {nameof(UserKey)} available.");
            }

            // We also need to wait on the register semaphore, since we touch the same information!
            await _registerSemaphoreSlim.WaitAsync();
            try
            {
                var path = UrlBuilder.Combine(_configuration.MnsHostRegister, _configuration.MnsRegisterV3Path, _appId);
                var deRegisterV3Request = new DeregisterV3Request
                {
                    Type = deregisterType.ToString(),
                    Value = deregisterType == DeregisterType.DeviceToken ? NotificationToken : UserKey.Trim()
                };
                var deregisterResponse = await Network.Network.DeleteAsync<System.Net.Http.HttpResponseMessage>(path, deRegisterV3Request, _configuration.NotificationRegisterDataPower);

                if (deregisterResponse.IsSuccess)
                {
                    _isRegistered = false;
                    _topics = null;
                    // An empty string, not null, is kept. A later Username deregistration then
                    // fails the non-blank check above until the device registers again with a key.
                    _userKey = string.Empty;

                    await _secureValueStorageIsRegistered.SetValueAsync(false);
                    await _secureValueStorageTopics.SetValueAsync(null);
                    await _secureValueStorageUser.SetValueAsync(string.Empty);

                    Logging.Logging.InternalLog(LogLevel.Info, $"Device has been deregistered");
                    return true;
                }

                Logging.Logging.InternalLog(LogLevel.Error, $"Failed deregistering device: Status ({deregisterResponse?.StatusCode}), Error ({deregisterResponse?.ErrorMessage}) Exception ({deregisterResponse?.Exception?.Message})");
                return false;
            }
            finally
            {
                _registerSemaphoreSlim.Release();
            }
        }

        public async Task<NotificationResponse> SendNotificationAsync(string app, NotificationRequest notificationRequest)
        {
            InternalHelpers.ThrowIfNotInitialized(typeof(Notification), IsInitialized);

            if (string.IsNullOrWhiteSpace(app))
            {
                throw new ArgumentNullException(nameof(app));
            }

            if (notificationRequest == null)
            {
                throw new ArgumentNullException(nameof(notificationRequest));
            }

            // "v2/" is appended straight onto MnsHostSend, so that value must end with a slash.
            // The send credentials go in the authorization slot and the send configuration value
            // in the app slot.
            var notificationResponse = await Network.Network.PostAsync<NotificationResponse>($"{_configuration.MnsHostSend}v2/{app}", notificationRequest, _configuration.NotificationSendDataPower, $"{_mnsSendUser}:{_mnsSendPassword}");

            if (notificationResponse.IsSuccess)
            {
                return notificationResponse.Result;
            }

            Logging.Logging.InternalLog(LogLevel.Error, $"Failed sending message: Status ({notificationResponse?.StatusCode}), Error ({notificationResponse?.ErrorMessage}) Exception ({notificationResponse?.Exception?.Message})");
            // The exception carried by the response is preferred. Otherwise a
            // NotificationSendException is built from the error message, so a failed send always
            // throws.
            throw notificationResponse.Exception ?? new NotificationSendException(notificationResponse.ErrorMessage);
        }
    }
}
