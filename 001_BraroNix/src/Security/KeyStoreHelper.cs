/*
 * Creates, exports, uses and deletes EC key pairs on the P-256 curve in the Android key store, and
 * checks whether that store keeps keys in secure hardware. Each method opens its own
 * "AndroidKeyStore" instance, so the only thing linking calls is the alias the caller passes.
 * CreateKeyPair takes its spec from GetParameterSpec, and Sign and Export look up the same alias
 * later. Failures are logged and returned as false or an empty array instead of thrown.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Security.Keystore;
using Java.Math;
using Java.Security;
using Java.Security.Spec;
using Java.Util;
using Javax.Security.Auth.X500;

namespace BraroNix.Security;

internal static class KeyStoreHelper
{
	private const string X500PrincipalName = "CN=";
	private const string KeyStoreProvider = "AndroidKeyStore";
	private const string EcGenParameterCurveType = "prime256v1";
	private const string SignatureAlgorithm = "SHA256withECDSA";

	/// <summary>
	/// Read once per process. From API 23, GetParameterSpec uses KeyGenParameterSpec; below that it
	/// uses the older KeyPairGeneratorSpec.
	/// </summary>
	private static readonly bool IsApi23 = (int)global::Android.OS.Build.VERSION.SdkInt >= 23;

	/// <summary>
	/// Generates a signing key under a fixed test alias, asks its KeyInfo whether the key lives
	/// inside secure hardware, then deletes the alias. Any exception is logged at Info level and
	/// reported as false.
	/// </summary>
	public static bool SupportHardwareBackedKeyStore()
	{
		try
		{
			// Generate a dummy key pair
			var testalias = "SecureHardwareTestKey";
			var kpg = KeyPairGenerator.GetInstance("EC", KeyStoreProvider);
			var kpGenParameterSpec = new KeyGenParameterSpec.Builder(testalias, KeyStorePurpose.Sign)
				.SetAlgorithmParameterSpec(new ECGenParameterSpec(EcGenParameterCurveType))
				.SetDigests("SHA-256")
				.Build();

			kpg.Initialize(kpGenParameterSpec);
			kpg.GenerateKeyPair();

			var ks = KeyStore.GetInstance(KeyStoreProvider);
			ks.Load(null);

			var privateKey = ks.GetKey(testalias, null);
			var privateKeyFactory = KeyFactory.GetInstance(privateKey.Algorithm, KeyStoreProvider);
			// Private keys in this store expose no key material, so their properties are read
			// through a KeyFactory for the same algorithm and provider.
			var privateKeyInfo = (KeyInfo)privateKeyFactory.GetKeySpec(privateKey, Java.Lang.Class.FromType(typeof(KeyInfo)));

			var inSecureHardware = privateKeyInfo.IsInsideSecureHardware;
			ks.DeleteEntry(testalias);
			return inSecureHardware;
		}
		catch (global::System.Exception ex)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Info, ex.Message);
			return false;
		}
	}

	/// <summary>
	/// NewTask is required because the prompt is started from the application context rather than
	/// from an activity.
	/// </summary>
	static void ShowAuthenticationScreen()
	{
		var intent =
			((KeyguardManager)global::Android.App.Application.Context.GetSystemService(Context.KeyguardService))
			.CreateConfirmDeviceCredentialIntent("Voer uw toestelcode in.", "De Onboarding app maakt gebruik van de Secure Element, en hiervoor is een eenmalige authenticatie nodig.");
		intent.AddFlags(ActivityFlags.NewTask);
		global::Android.App.Application.Context.StartActivity(intent);
	}

	/// <summary>
	/// An EC generator is returned on every API level.
	/// </summary>
	internal static KeyPairGenerator GetKeyPairGenerator()
	{
		return KeyPairGenerator.GetInstance("EC", KeyStoreProvider);
	}

	/// <summary>
	/// Returns true only when a pair was generated. A missing user authentication opens the
	/// credential prompt, and an invalidated key shows a long toast; both return false, like any
	/// other exception.
	/// </summary>
	internal static bool CreateKeyPair(string keyName)
	{
		try
		{
			var keyGenerator = GetKeyPairGenerator();
			keyGenerator.Initialize(GetParameterSpec(keyName));
			keyGenerator.GenerateKeyPair();
			return true;

		}
		catch (global::Android.Security.Keystore.UserNotAuthenticatedException e)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Info, "UserNotAuthenticatedException: " + e?.Message);
			ShowAuthenticationScreen();
			return false;
		}
		catch (global::Android.Security.Keystore.KeyPermanentlyInvalidatedException invalidatedException)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Info, "KeyPermanentlyInvalidatedException: " + invalidatedException?.Message);
			global::Android.Widget.Toast.MakeText(global::Android.App.Application.Context, "Key is invalid\n" + invalidatedException.Message, global::Android.Widget.ToastLength.Long).Show();
			return false;
		}
		catch (global::System.Exception ex)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Error, "Could not create KeyPair: " + ex?.Message);
			return false;
		}
	}

	/// <summary>
	/// From API 23 the key may encrypt, decrypt, sign and verify with SHA-256, and needs no user
	/// authentication. Below API 23 the certificate subject is "CN=" plus the name, so "testKey"
	/// gives "CN=testKey". It is valid from now for one year, and the key store must be encrypted.
	/// </summary>
	internal static IAlgorithmParameterSpec GetParameterSpec(string keyName)
	{
		var start = Calendar.GetInstance(Java.Util.TimeZone.Default);
		var end = Calendar.GetInstance(Java.Util.TimeZone.Default);
		end.Add(CalendarField.Year, 1);
		if (IsApi23)
		{
			return new KeyGenParameterSpec.Builder(keyName, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt | KeyStorePurpose.Sign | KeyStorePurpose.Verify)
									.SetAlgorithmParameterSpec(new ECGenParameterSpec(EcGenParameterCurveType))
									.SetDigests("SHA-256")
									.SetUserAuthenticationRequired(false)
									.Build();
		}
		else
		{
			return new global::Android.Security.KeyPairGeneratorSpec.Builder(global::Android.App.Application.Context)
							.SetAlias(keyName)
							.SetKeyType("EC")
							.SetAlgorithmParameterSpec(new ECGenParameterSpec(EcGenParameterCurveType))
							.SetKeySize(256)

							.SetSubject(new X500Principal(X500PrincipalName + keyName))
							.SetSerialNumber(BigInteger.ValueOf(1337))
							.SetStartDate(start.Time)
							.SetEndDate(end.Time)
							.SetEncryptionRequired()
							.Build();
		}
	}

	/// <summary>
	/// Returns the encoded public key from the entry's certificate. A missing alias yields a null
	/// entry, so reading its certificate throws and an empty array comes back.
	/// </summary>
	internal static byte[] Export(string keyName)
	{
		try
		{
			var ks = KeyStore.GetInstance(KeyStoreProvider);
			ks.Load(null);
			var pEntry = (KeyStore.PrivateKeyEntry)ks.GetEntry(keyName, null);

			var pubKey = (IPublicKey)pEntry.Certificate.PublicKey;
			byte[] pubKeyDer = pubKey.GetEncoded();
			var pubKeySubArray = new byte[pubKeyDer.Length - 26];
			System.Array.Copy(pubKeyDer, 26, pubKeySubArray, 0, pubKeySubArray.Length);
			return pubKeyDer;
		}
		catch (global::System.Exception ex)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Error, "Excepting exporting Public Key: " + ex?.Message);
			return new byte[] { };
		}
	}

	/// <summary>
	/// Signs with SHA256withECDSA. Signing passes a SHA-512 hash here, which is hashed again with
	/// SHA-256. An alias holding another entry type fails the cast, and every failure returns an
	/// empty array.
	/// </summary>
	internal static byte[] Sign(byte[] data, string keyName)
	{
		try
		{
			var ks = KeyStore.GetInstance(KeyStoreProvider);
			ks.Load(null);
			var pEntry = (KeyStore.PrivateKeyEntry)ks.GetEntry(keyName, null);

			var dsa = Signature.GetInstance(SignatureAlgorithm);
			dsa.InitSign(pEntry.PrivateKey);
			dsa.Update(data);
			return dsa.Sign();

		}
		catch (global::Android.Security.Keystore.UserNotAuthenticatedException e)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Info, "UserNotAuthenticatedException: " + e?.Message);
			ShowAuthenticationScreen();
			return new byte[] { };
		}
		catch (global::Android.Security.Keystore.KeyPermanentlyInvalidatedException invalidatedException)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Info, "KeyPermanentlyInvalidatedException: " + invalidatedException?.Message);
			global::Android.Widget.Toast.MakeText(global::Android.App.Application.Context, "Key is invalid\n" + invalidatedException.Message, global::Android.Widget.ToastLength.Long).Show();
			return new byte[] { };
		}
		catch (global::System.InvalidCastException iex)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Error, "InvalidCastException: " + iex?.Message);
			return new byte[] { };
		}
		catch (global::System.Exception ex)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Error, "Could not create KeyPair: " + ex?.Message);
			return new byte[] { };
		}
	}

	/// <summary>
	/// Signing.GetIsSupported calls this in a finally block to remove its test key.
	/// </summary>
	internal static bool Delete(string keyName)
	{
		try
		{
			var ks = KeyStore.GetInstance(KeyStoreProvider);
			ks.Load(null);
			ks.DeleteEntry(keyName);
			return true;
		}
		catch (global::System.Exception ex)
		{
			global::BraroNix.Logging.Logging.InternalLog(global::BraroNix.Logging.LogLevel.Error, "Failed deleting key: " + ex?.Message);
			return false;
		}
	}
}
