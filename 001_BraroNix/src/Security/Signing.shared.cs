using BraroNix.Extensions;

namespace BraroNix.Security;

/// <summary>Generates key pairs in the device key store, exports public keys and signs data.</summary>
public static class Signing
{
	/// <summary>
	/// This alias is used only by the support probe. An existing key with this name is deleted by
	/// it.
	/// </summary>
	private const string TestKey = "testKey";

	private static bool GetIsSupported()
	{
		try
		{
			// Try generating a new keypair with our helper
			if (!KeyStoreHelper.CreateKeyPair(TestKey))
			{
				return false;
			}

			return (KeyStoreHelper.Export(TestKey) != null);
		}
		catch
		{
			return false;
		}
		finally
		{
			// Runs on every path, including after a failed creation.
			KeyStoreHelper.Delete(TestKey);
		}
	}

	private static bool GetHardwareSupport()
	{
		return KeyStoreHelper.SupportHardwareBackedKeyStore();
	}

	private static bool GenerateKeyPairImpl(string key)
	{
		return KeyStoreHelper.CreateKeyPair(key);
	}

	private static byte[] ExportPublicKeyImpl(string key)
	{
		return KeyStoreHelper.Export(key);
	}

	private static byte[] SignImpl(string key, string data)
	{
		// The data is hashed with SHA-512 first, and that digest is then signed with
		// SHA256withECDSA. Verifiers must repeat both steps.
		return KeyStoreHelper.Sign(SignHelper.CalculateHash(data.GetBytes()), key);
	}

	private static bool RemoveKeyPairImpl(string key)
	{
		return KeyStoreHelper.Delete(key);
	}

	/// <summary>Returns true if a key pair can be generated and exported on this device.</summary>
	public static bool IsSupported => GetIsSupported();

	/// <summary>Returns true if the key store is backed by secure hardware.</summary>
	public static bool HardwareSupport => GetHardwareSupport();

	/// <summary>Generates a key pair stored under the given key.</summary>
	public static bool GenerateKeyPair(string key)
	{
		return GenerateKeyPairImpl(key);
	}

	/// <summary>Exports the public key of the key pair stored under the given key.</summary>
	public static byte[] ExportPublicKey(string key)
	{
		return ExportPublicKeyImpl(key);
	}

	/// <summary>Signs the data with the key pair stored under the given key.</summary>
	public static byte[] Sign(string key, string data)
	{
		return SignImpl(key, data);
	}

	/// <summary>Removes the key pair stored under the given key.</summary>
	public static bool RemoveKeyPair(string key)
	{
		return RemoveKeyPairImpl(key);
	}
}
