using BraroNix.Internal;
using BraroNix.Logging;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace BraroNix.Security
{
	/// <summary>
	/// Provides typed storage of values by a storage key. The values are serialized as JSON and kept in the internal database.
	/// </summary>
	public class SecureValueStorage : SecureValueStorage<string>
	{ }

	/// <inheritdoc cref="SecureValueStorage"/>
	/// <typeparam name="T">Value type to store</typeparam>
	public class SecureValueStorage<T>
	{
		/// <summary>
		/// Only Initialize sets this. On an instance created with new it stays null, and the
		/// instance methods then throw ArgumentNullException.
		/// </summary>
		private string _storageKey;

		private static InternalDatabase InternalDatabase => BraroNix.InternalDatabase;

		/// <summary>Initializes an instance of <see cref="SecureValueStorage{T}"/>.</summary>
		/// <param name="storageKey">The storage key to use</param>
		/// <exception cref="ArgumentNullException">Throws an <see cref="ArgumentNullException"/> if the specified storage key is either null or empty.</exception>
		/// <remarks>
		/// To use a specific instance of <see cref="SecureValueStorage{T}"/> you should call this method first to create an instance of
		/// class <see cref="SecureValueStorage{T}"/>. Then you should use the public definitions to execute the storage functionalities.
		/// <para>
		/// The initialized instance contains the storage key specified by <paramref name="storageKey"/>.
		/// </para>
		/// </remarks>
		public static SecureValueStorage<T> Initialize(string storageKey)
		{
			if (string.IsNullOrEmpty(storageKey)) throw new ArgumentNullException(nameof(storageKey));

			return new SecureValueStorage<T>() { _storageKey = storageKey };
		}

		/// <inheritdoc cref="GetValueAsync"/>
		public static Task<T?> GetValueAsync(string storageKey, T? defaultValue = default)
		{
			if (string.IsNullOrEmpty(storageKey)) throw new ArgumentNullException(nameof(storageKey));
			return GetValueAsyncImpl(storageKey, defaultValue);
		}

		/// <inheritdoc cref="SetValueAsync"/>
		public static Task<bool> SetValueAsync(string storageKey, T? value, bool overwriteExistingValue = true)
		{
			if (string.IsNullOrEmpty(storageKey)) throw new ArgumentNullException(nameof(storageKey));
			return SetValueAsyncImpl(storageKey, value, overwriteExistingValue);
		}

		/// <inheritdoc cref="DeleteAsync"/>
		public static Task<bool> DeleteAsync(string storageKey)
		{
			if (string.IsNullOrEmpty(storageKey)) throw new ArgumentNullException(nameof(storageKey));
			return DeleteAsyncImpl(storageKey);
		}

		/// <summary>
		/// <para>
		/// Gets the value associated with the specified storage key.
		/// </para>
		/// </summary>
		/// <param name="defaultValue">This value is used if there is no value already stored for this storage key.</param>
		/// <returns>The value associated with the storage key, can be null</returns>
		/// <exception cref="ArgumentNullException"> thrown if this instance hasn't been properly initialized.</exception>
		/// <remarks>This and all other method of this object use the storage key, which was specified as the parameter of the method <see cref="Initialize"/>.</remarks>
		public async Task<T?> GetValueAsync(T? defaultValue = default)
		{
			return await GetValueAsync(_storageKey, defaultValue);
		}

		/// <summary>
		/// <para>
		/// Write the value in the specified <see cref="T"/> into the storage.
		/// </para>
		/// </summary>
		/// <param name="value">This value to be written.</param>
		/// <param name="overwriteExistingValue">A bool value indicating whether this value will overwrite an existing value for the same storage key.</param>
		/// <returns>true if the value was written; false if an existing value was kept.</returns>
		/// <exception cref="ArgumentNullException"> thrown if this instance hasn't been properly initialized.</exception>
		/// <remarks>This and all other method of this object use the storage key, which was specified as the parameter of the method <see cref="Initialize"/>.</remarks>
		public async Task<bool> SetValueAsync(T? value, bool overwriteExistingValue = true)
		{
			return await SetValueAsync(_storageKey, value, overwriteExistingValue);
		}

		/// <summary>
		/// <para>
		/// Deletes the value stored for the storage key.
		/// </para>
		/// </summary>
		/// <returns>true, if the item was deleted or did not exist; false otherwise.</returns>
		/// <exception cref="ArgumentNullException"> thrown if this instance hasn't been properly initialized.</exception>
		/// <remarks>This and all other method of this object use the storage key, which was specified as the parameter of the method <see cref="Initialize"/>.</remarks>
		public async Task<bool> DeleteAsync()
		{
			return await DeleteAsync(_storageKey);
		}

		private static async Task<T?> GetValueAsyncImpl(string storageKey, T? defaultValue)
		{
			//Basically we get the saved T->JSON->InternalDatabase.
			//Take the JSON->Deserialize into the T value.
			//Note: If the value exists, it's returned first as is, without checking changed default value.

			if (!await Exists(storageKey))
			{
				// Save the default value to DB instead of creating a new one
				if (!Equals(defaultValue, default(T)))
				{
					// A non-default defaultValue is stored on the first read with overwrite off.
					// Later reads return it even if the caller passes a different default. A
					// default(T) value is not stored, and Load then returns default.
					await SetValueAsync(storageKey, defaultValue, false);
				}
			}
			return await Load(storageKey);
		}

		private static async Task<bool> SetValueAsyncImpl(string storageKey, T? value, bool overwriteExistingValue)
		{
			// doSave here means "keep the existing value". It is true only when overwriting is off
			// and a row already exists.
			var doSave = !overwriteExistingValue;
			if (doSave)
			{
				doSave = await Exists(storageKey);
			}

			if (doSave)
			{
				return false;
			}

			// Save logs and swallows errors, so true is returned even if the write failed.
			await Save(storageKey, value);
			return true;
		}

		private static async Task<bool> DeleteAsyncImpl(string storageKey)
		{
			// A missing key counts as deleted.
			if (!await Exists(storageKey))
			{
				return true;
			}

			return await InternalDatabase.DeleteAsync<Internal.DbSecureValueStorage>(storageKey);
		}

		private static async Task<bool> Exists(string storageKey)
		{
			try
			{
				// Lookup errors are logged and treated as "does not exist".
				return (await InternalDatabase.GetItemAsync<Internal.DbSecureValueStorage>(storageKey).ConfigureAwait(false)) != null;
			}
			catch (global::System.Exception ex) { Logging.Logging.InternalLog(LogLevel.Info, $"Could not load DbStorageItem '{storageKey}', with exception: {ex.Message}"); }
			return false;
		}

		private static async Task<T?> Load(string storageKey)
		{
			var result = default(T);
			try
			{
				var item = await InternalDatabase.GetItemAsync<Internal.DbSecureValueStorage>(storageKey).ConfigureAwait(false);
				if (item?.Value != null)
				{
					// Deserialization failures are logged and return default(T).
					result = JsonConvert.DeserializeObject<T>(item.Value);
				}
			}
			catch (global::System.Exception ex) { Logging.Logging.InternalLog(LogLevel.Error, $"Could not load StorageItem '{storageKey}', with exception: {ex.Message}"); }

			return result;
		}

		private static async Task Save(string storageKey, T? value)
		{
			try
			{
				var item = new DbSecureValueStorage
				{
					Id = storageKey,
					Value = JsonConvert.SerializeObject(value)
				};

				// Replaces any row with the same Id, so the last write wins.
				await InternalDatabase.InsertOrReplaceAsync(item).ConfigureAwait(false);
			}
			catch (global::System.Exception ex)
			{
				Logging.Logging.InternalLog(LogLevel.Error, $"Could not save StorageItem '{storageKey}', with exception: {ex.Message}");
			}
		}
	}
}
