#if !ANDROID
using BraroNix.Logging;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace BraroNix.Security
{
    /// <summary>
    /// When a value may be read from hardware storage.
    /// </summary>
    public enum SecurityAccessType
    {
        WhenUnlocked,
        WhenUnlockedThisDeviceOnly,
        AfterFirstUnlock,
        AfterFirstUnlockThisDeviceOnly
    }

    /// <summary>
    /// Hardware value storage outside Android: the platform's secure storage keeps the values,
    /// serialised and encrypted with the caller's password as on Android.
    /// </summary>
    public static class HardwareValueStorage
    {
        public static bool TryGetValue<T>(string key, string password, out T? value,
                                          SecurityAccessType access = SecurityAccessType.WhenUnlockedThisDeviceOnly,
                                          bool skipDecryptionAndDeserialization = false)
        {
            value = default;
            try
            {
                var storedValue = SecureStorage.Default.GetAsync(key).GetAwaiter().GetResult();
                if (storedValue is null)
                {
                    Logging.Logging.InternalLog(LogLevel.Warning, "Failed getting value from secure storage, with status ItemNotFound");
                    return false;
                }
                value = skipDecryptionAndDeserialization
                    ? (T)(object)storedValue
                    : JsonConvert.DeserializeObject<T>(Internal.InternalEncrypt.PwdDecrypt(password, storedValue));
                return true;
            }
            catch (Exception ex)
            {
                Logging.Logging.InternalLog(LogLevel.Error, $"Failed getting value from secure storage, with exception: {ex.Message}");
                return false;
            }
        }

        public static void SetValue<T>(string key, string password, T value,
                                       SecurityAccessType access = SecurityAccessType.WhenUnlockedThisDeviceOnly,
                                       bool skipEncryptionAndSerialization = false)
        {
            try
            {
                var dataToStore = skipEncryptionAndSerialization
                    ? value as string
                    : Internal.InternalEncrypt.PwdEncrypt(password, JsonConvert.SerializeObject(value));
                SecureStorage.Default.SetAsync(key, dataToStore).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                throw new Exceptions.HardwareValueStorageException("Failed saving HardwareValueStorage", ex);
            }
        }
    }
}
#endif
