using System;
using System.ComponentModel;
using Android.App;
using BraroNix.Exceptions;
using BraroNix.Logging;
using Java.IO;
using Java.Lang;
using Java.Security;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace BraroNix.Security
{
	/// <summary>
	/// Keeps strings as secret key entries in a password-protected default-type KeyStore, persisted
	/// to an app-private file. Values are usually JSON encrypted with the caller's password.
	/// </summary>
	public static class HardwareValueStorage
	{
		private const bool _biometricSupported = false;
		/// <summary>
		/// Serialises reads and writes of the store file. Each call still loads its own KeyStore
		/// instance.
		/// </summary>
		private static readonly object _fileLock = new object();

		/// <summary>
		/// Always returns false while the constant disables biometric support.
		/// </summary>
		static bool GetSupportsBiometricStorage()
		{
			if (!_biometricSupported)
			{
				return false;
			}

			return false;
		}

		private static void ResetBiometricContext()
		{
		}

		/// <summary>
		/// Loads a fresh copy from the file on every call. Changes made to it persist only after
		/// Save.
		/// </summary>
		private static Tuple<KeyStore, KeyStore.PasswordProtection> GetKeyStore()
		{
			char[] password = BraroNixConfiguration.InternalStoragePassword.ToString().ToCharArray();
			var keyStore = KeyStore.GetInstance(KeyStore.DefaultType);
			var passwordProtection = new KeyStore.PasswordProtection(password);

			try
			{
				lock (_fileLock)
				{
					using (var file = global::Android.App.Application.Context.OpenFileInput(BraroNixConfiguration.AndroidHardwareValueFileName))
					{
						keyStore.Load(file, password);
					}
				}
			}
			catch (Java.IO.FileNotFoundException)
			{
				// If the file does not exist, load without a file and save it
				// for initializing the store.
				// https://stackoverflow.com/a/29617169/1058663
				var inputStream = IntPtr.Zero;
				// With no file yet, the store is initialised by calling load with a null stream
				// through JNI. It is then saved so the next call finds the file.
				var passwordHandle = global::Android.Runtime.JNIEnv.NewArray(password);
				global::Android.Runtime.JNIEnv.CallVoidMethod(keyStore.Handle,
					global::Android.Runtime.JNIEnv.GetMethodID(keyStore.Class.Handle, "load", "(Ljava/io/InputStream;[C)V"),
					new global::Android.Runtime.JValue(inputStream), new global::Android.Runtime.JValue(passwordHandle));
				global::Android.Runtime.JNIEnv.DeleteLocalRef(inputStream);
				// Copies the Java char array back into the managed password array.
				global::Android.Runtime.JNIEnv.CopyArray(passwordHandle, password);
				global::Android.Runtime.JNIEnv.DeleteLocalRef(passwordHandle);

				Save(keyStore);
			}

			return new Tuple<KeyStore, KeyStore.PasswordProtection>(keyStore, passwordProtection);
		}

		/// <summary>
		/// Returns ItemNotFound for a missing key, AuthFailed when neither decryption attempt
		/// works, and Decode when conversion fails.
		/// </summary>
		public static SecureStorageStatus TryGetValueWithStatus<T>(string key,
					string password,
					out T? value,
					SecurityAccessType access = SecurityAccessType.WhenUnlockedThisDeviceOnly,
					bool skipDecryptionAndDeserialization = false)
		{
			value = default;

			var storedValue = FindValueForKey(key);

			if (storedValue is null)
			{
				return SecureStorageStatus.ItemNotFound;
			}

			var needsMigration = false;
			if (!skipDecryptionAndDeserialization)
			{
				try
				{
					storedValue = Internal.InternalEncrypt.PwdDecrypt(password, storedValue);
				}
				catch
				{
					try
					{
						// This is the fallback decryption with parameter 25. Success marks the
						// value to be re-saved in the default form.
						storedValue = Internal.InternalEncrypt.PwdDecrypt(password, storedValue, 25);
						needsMigration = true;
					}
					catch
					{
						return SecureStorageStatus.AuthFailed;
					}
				}
			}

			try
			{
				// if skip descryption and deserialization is selected, the objet has to be a string.
				// thus we can cast safely, since this code path is only ever called with T = String
				if (skipDecryptionAndDeserialization)
				{
					// The raw stored string is converted with TypeDescriptor. For T = string this
					// is the stored text.
					value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(storedValue);
				}
				else
				{
					value = JsonConvert.DeserializeObject<T>(storedValue);
				}

				if (needsMigration)
				{
					// Re-encrypts in the default form, so the fallback is needed only once per
					// key. An exception here reports Decode.
					SetValue(key, password, value, access, false);
				}
			}
			catch (global::System.Exception ex)
			{
				Logging.Logging.Log(LogLevel.Error, $"Could not load HardwareValue '{key}', with exception: {ex.Message}");
				return SecureStorageStatus.Decode;
			}

			return SecureStorageStatus.Success;
		}

		private static string? FindValueForKey(string key)
		{
			var keystore = GetKeyStore();
			// An absent entry, or one that is not a secret key entry, gives null.
			var item = keystore.Item1.GetEntry(key, keystore.Item2) as KeyStore.SecretKeyEntry;

			if (item is not null)
			{
				var rawBytes = item.SecretKey.GetEncoded();
				return global::System.Text.Encoding.UTF8.GetString(rawBytes);
			}

			return null;
		}

		/// <summary>
		/// The value is serialised and then encrypted unless skipping. Any existing entry is
		/// replaced and the whole file is rewritten.
		/// </summary>
		private static void SetValue(string key, string password, object value, Type type, SecurityAccessType access, bool skipEncryptionAndSerialization = false)
		{
			string dataToStore = skipEncryptionAndSerialization
								 ? value as string
								 : JsonConvert.SerializeObject(value);

			if (!skipEncryptionAndSerialization)
			{
				dataToStore = Internal.InternalEncrypt.PwdEncrypt(password, dataToStore);
			}

			lock (_fileLock)
			{
				var keystore = GetKeyStore();

				// Create SecretKey object and wrap it inside a key store entry
				keystore.Item1.SetEntry(key, new KeyStore.SecretKeyEntry(new SecretAccount(dataToStore)), keystore.Item2);
				Save(keystore.Item1);
			}
		}

		/// <summary>
		/// Always returns true; failures surface as exceptions.
		/// </summary>
		private static bool Remove(string key)
		{
			lock (_fileLock)
			{
				var keystore = GetKeyStore();
				keystore.Item1.DeleteEntry(key);
				Save(keystore.Item1);
			}
			return true;
		}

		/// <summary>
		/// Rewrites the whole store. Any failure becomes a SecurityException.
		/// </summary>
		private static void Save(KeyStore keyStore)
		{
			lock (_fileLock)
			{
				try
				{
					using (var file = global::Android.App.Application.Context.OpenFileOutput(BraroNixConfiguration.AndroidHardwareValueFileName, global::Android.Content.FileCreationMode.Private))
					{
						char[] password = BraroNixConfiguration.InternalStoragePassword.ToString().ToCharArray();
						keyStore.Store(file, password);
					}
				}
				catch (global::System.Exception ex)
				{
					throw new global::System.Security.SecurityException("Could not save KeyStore data to secure storage.", ex);
				}
			}
		}

		/// <summary>Returns true if the current device supports biometric storage; Android only supports fingerprint or pass phrase unlock.</summary>
		public static bool SupportsBiometricStorage => GetSupportsBiometricStorage();

		#region AutologinBiometricUnlockWithinSeconds

		private static int _autologinBiometricUnlockWithinSeconds = 0;

		public static int AutologinBiometricUnlockWithinSeconds
		{
			get => _autologinBiometricUnlockWithinSeconds;
			set
			{
				// The accepted range is 0 to 300 seconds inclusive.
				if ((value < 0) || (value > 300))
				{
					throw new ArgumentOutOfRangeException($"Value {value} is outside of 0 to 300 seconds boundary");
				}

				// Only reset biometricContext when number of seconds is not unchanged.
				if (value == _autologinBiometricUnlockWithinSeconds)
				{
					return;
				}

				_autologinBiometricUnlockWithinSeconds = value;
				ResetAutoLoginBiometricUnlockTimer();
			}
		}

		public static void ResetAutoLoginBiometricUnlockTimer()
		{
			ResetBiometricContext();
		}
		#endregion

		#region TryGetValue and SetValue

		/// <summary>Gets the value for the key from secure storage.</summary>
    /// <typeparam name="T">The type to retrieve.</typeparam>
    /// <param name="key">The key to whom the value belongs.</param>
    /// <param name="password">The user password.</param>
    /// <param name="value">The to retrieved object.</param>
    /// <param name="access">Gives the possibility to specify the condition for which the value
    /// can be retrieved. See <see cref="SecurityAccessType"/>.</param>
    /// <param name="skipDecryptionAndDeserialization">Setting this flag will skip encryption and serialization</param>
    /// <returns>True if the value object could be set, false instead.</returns>
    /// <exception cref="ArgumentNullException">Key is null reference (Nothing in Visual Basic) or empty string ("").</exception>
    /// <exception cref="ArgumentNullException">Password is null or empty string.</exception>
    /// <exception cref="HardwareValueStorageException">On access violation. To get a more
    /// detailed info of the current state of the object and internal exception.</exception>
    /// <remarks>Calling this method with a key which already exists and contains
    /// a value and different type information then saved, will raise always the
    /// excpetion <see cref="HardwareValueStorageException"/> with <see cref="InvalidCastException"/>
    /// as inner exception.
    /// <para>In case of low level memory errors null is return, instead of any value.</para></remarks>
    public static bool TryGetValue<T>(string key,
                  string password,
                  out T? value,
                  SecurityAccessType access = SecurityAccessType.WhenUnlockedThisDeviceOnly,
                  bool skipDecryptionAndDeserialization = false)
		{
			// Exceptions are logged and reported as false, so callers never see them.
			var result = false;
			value = default;

			try
			{
				var rValue = TryGetValueWithStatus(key, password, out value, access, skipDecryptionAndDeserialization);
				result = rValue == SecureStorageStatus.Success;
				if (!result)
				{
					Logging.Logging.InternalLog(LogLevel.Warning, $"Failed getting value from keychain, with status {rValue}");
				}
			}
			catch (global::System.Exception ex)
			{
				Logging.Logging.InternalLog(LogLevel.Error, $"Failed getting value from keychain, with exception: {ex.Message}");
			}

			return result;
		}

		/// <summary>Stores a value for a key into secure storage.</summary>
		/// <typeparam name="T">The type to store.</typeparam>
		/// <param name="key">The key to store the value.</param>
		/// <param name="password">The user password.</param>
		/// <param name="value">The value to store.</param>
		/// <param name="access">Gives the possibility to specify the condition for which the value
		/// can be accessed. See <see cref="SecurityAccessType"/>.</param>
		/// <param name="skipEncryptionAndSerialization">Setting this flag will skip encryption and serialization</param>
		/// <exception cref="ArgumentNullException">Key is null reference (Nothing in Visual Basic) or empty string ("").</exception>
		/// <exception cref="ArgumentNullException">Password is null or empty string.</exception>
		/// <exception cref="HardwareValueStorageException">On storage access violation. To get a more
		/// detailed info of the current state of the object and internal exception.</exception>
		/// <remarks>Calling this method with a key which already exists and contains
		/// a value and different type information then saved, will raise always the
		/// excpetion <see cref="HardwareValueStorageException"/> with <see cref="InvalidCastException"/>
		/// as inner exception.
		/// <para>In case of low level memory errors null is return, instead of any value.</para></remarks>
		public static void SetValue<T>(string key,
					string password,
					T value,
					SecurityAccessType access = SecurityAccessType.WhenUnlockedThisDeviceOnly,
					bool skipEncryptionAndSerialization = false)
		{
			// Any failure is wrapped in HardwareValueStorageException.
			try
			{
				SetValue(key, password, value, typeof(T), access, skipEncryptionAndSerialization);
			}
			catch (global::System.Exception ex)
			{
				throw new global::BraroNix.Exceptions.HardwareValueStorageException($"Failed saving HardwareValueStorage", ex);
			}
		}

		public static bool RemoveValue(string key)
		{
			return Remove(key);
		}
		#endregion
	}
}
