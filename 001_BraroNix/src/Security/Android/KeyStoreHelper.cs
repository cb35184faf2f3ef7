using System;
using Android.Content;
using Android.Security;
using Android.Security.Keystore;
using Javax.Security.Auth.X500;
using Java.Security;
using Java.Security.Spec;
using Java.Math;
using Java.Util;
using Android.App;
using Android.Widget;
using BraroNix.Logging;
using Application = Android.App.Application;

namespace BraroNix.Security.Android
{
  /// <summary>
  /// This class wraps the creating and storing in the Android Key Store.
  /// </summary>
  internal static class KeyStoreHelper
  {
    private const string X500PrincipalName = @"CN=";
    private const string KeyStoreProvider = @"AndroidKeyStore";
    private const string EcGenParameterCurveType = @"prime256v1";
    private const string SignatureAlgorithm = @"SHA256withECDSA";
    /// <summary>
    /// Evaluated once per process. API 23 is where KeyGenParameterSpec and KeyInfo become
    /// available, so this flag picks the spec builder and the generator algorithm.
    /// </summary>
    private static readonly bool IsApi23 = (int)global::Android.OS.Build.VERSION.SdkInt >= 23;


    /// <summary>
    /// Checks for secure hardware by creating a throwaway P-256 signing key under a fixed alias,
    /// reading its KeyInfo, then deleting it. Any failure gives false instead of an exception,
    /// including below API 23 where these classes are missing.
    /// </summary>
    public static bool SupportHardwareBackedKeyStore()
    {
      try
      {
        KeyPairGenerator keyPairGenerator = KeyPairGenerator.GetInstance(@"EC", KeyStoreProvider);
        keyPairGenerator.Initialize(new KeyGenParameterSpec.Builder("SecureHardwareTestKey", KeyStorePurpose.Sign)
          .SetAlgorithmParameterSpec(new ECGenParameterSpec("prime256v1"))
          .SetDigests(new[] { "SHA-256" })
          .Build());
        keyPairGenerator.GenerateKeyPair();


        KeyStore keyStore = KeyStore.GetInstance(KeyStoreProvider);
        keyStore.Load(null);
        // A KeyInfo spec can only be read through a KeyFactory from the same provider as the key.
        // The key's own algorithm name is passed so the factory matches it.
        KeyInfo keyInfo = (KeyInfo)KeyFactory.GetInstance(keyStore.GetKey("SecureHardwareTestKey", null).Algorithm, KeyStoreProvider).GetKeySpec(keyStore.GetKey("SecureHardwareTestKey", null), Java.Lang.Class.FromType(typeof(KeyInfo)));

        // Removes the probe entry before returning. If an earlier step throws, this line is
        // skipped and the entry stays.
        keyStore.DeleteEntry("SecureHardwareTestKey");
        return keyInfo.IsInsideSecureHardware;
      }
      catch (Exception e)
      {
        Logging.Logging.InternalLog(LogLevel.Info, e.Message);
        return false;
      }
    }

    /// <summary>
    /// Shows the intent for confirming the user credentials.
    /// </summary>
    private static void ShowAuthenticationScreen()
    {
      KeyguardManager keyguardManager = (KeyguardManager)Application.Context.GetSystemService("keyguard");
      Intent intent = keyguardManager.CreateConfirmDeviceCredentialIntent(@"Voer uw toestelcode in.", @"De Onboarding app maakt gebruik van de Secure Element, en hiervoor is een eenmalige authenticatie nodig.");
      // The application context is not an Activity, and starting an activity from a non-Activity
      // context requires the NewTask flag.
      intent.AddFlags(ActivityFlags.NewTask);
      Application.Context.StartActivity(intent);
    }

    /// <summary>
    /// Receives the correct instance of the <see cref="KeyPairGenerator"/>.
    /// </summary>
    /// <returns>The instance of KeyPairGenerator.</returns>
    internal static KeyPairGenerator GetKeyPairGenerator()
    {
      // The generator algorithm must agree with the spec built by GetParameterSpec, which is EC
      // on every API level.
      return KeyPairGenerator.GetInstance(@"EC", KeyStoreProvider);
    }

    /// <summary>
    /// Creates a new <see cref="KeyPair"/> for decryption.
    /// </summary>
    /// <param name="keyName">The alias for the key.</param>
    /// <returns>True if keypair is generated.</returns>
    internal static bool CreateKeyPair(string keyName)
    {
      // Returns false instead of throwing. When the user is not authenticated, this also opens the
      // device credential screen so the caller can try again afterwards.
      try
      {
        KeyPairGenerator keyPairGenerator = GetKeyPairGenerator();
        keyPairGenerator.Initialize(GetParameterSpec(keyName));
        keyPairGenerator.GenerateKeyPair();
        return true;
      }
      catch (UserNotAuthenticatedException e)
      {
        Logging.Logging.InternalLog(LogLevel.Info, @"UserNotAuthenticatedException: " + e?.Message);
        ShowAuthenticationScreen();
        return false;
      }
      catch (KeyPermanentlyInvalidatedException invalidatedException)
      {
        Logging.Logging.InternalLog(LogLevel.Info, @"KeyPermanentlyInvalidatedException: " + invalidatedException?.Message);
        Toast.MakeText(Application.Context, "Key is invalid" + '\n' + invalidatedException.Message, ToastLength.Long)?.Show();
        return false;
      }
      catch (Exception e)
      {
        Logging.Logging.InternalLog(LogLevel.Error, @"Could not create KeyPair: " + e?.Message);
        return false;
      }
    }

    /// <summary>
    /// Get the <see cref="IAlgorithmParameterSpec"/>.
    /// If you are using Android SDK 23 or higher the <see cref="KeyGenParameterSpec.Builder"/> will be used,
    /// otherwise the <see cref="KeyPairGeneratorSpec"/> will be used.
    /// </summary>
    /// <param name="keyName">The alias of the key.</param>
    /// <returns>The <see cref="IAlgorithmParameterSpec"/>.</returns>
    internal static IAlgorithmParameterSpec GetParameterSpec(string keyName)
    {
      // Only the spec for API levels below 23 uses these dates, as the validity of its self-signed
      // certificate: from now until one year later, in the default time zone.
      Calendar start = Calendar.GetInstance(Java.Util.TimeZone.Default);
      Calendar end = Calendar.GetInstance(Java.Util.TimeZone.Default);
      end.Add(CalendarField.Year, 1);

      // Keys made on API 23 and later do not need user authentication, so signing with them never
      // shows the credential screen.
      return IsApi23 ?
        new KeyGenParameterSpec.Builder(keyName, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt | KeyStorePurpose.Sign | KeyStorePurpose.Verify)
          .SetAlgorithmParameterSpec(new ECGenParameterSpec(EcGenParameterCurveType))
          .SetDigests(new[] { "SHA-256" })
          .SetUserAuthenticationRequired(false)
          .Build()
          :
        new KeyPairGeneratorSpec.Builder(Application.Context)
          .SetAlias(keyName)
          .SetKeyType(@"EC")
          .SetAlgorithmParameterSpec(new ECGenParameterSpec(EcGenParameterCurveType))
          .SetKeySize(256)
          .SetSubject(new X500Principal(X500PrincipalName + keyName))
          .SetSerialNumber(BigInteger.ValueOf(1337))
          .SetStartDate(start.Time)
          .SetEndDate(end.Time)
          .SetEncryptionRequired()
          .Build();
    }

    /// <summary>
    /// This method retrieves the publickey based on the alias.
    /// </summary>
    /// <param name="keyName">The alias for the key.</param>
    /// <returns>Byte array or null on failure.</returns>
    internal static byte[] Export(string keyName)
    {
      // Returns an empty array, not null, on any failure, such as a missing alias. Callers must
      // check the length.
      try
      {
        // Initialize the keystore with null
        KeyStore keyStore = KeyStore.GetInstance(KeyStoreProvider);
        keyStore.Load(null);
        // Create a byte from the public key.
        byte[] output = ((KeyStore.PrivateKeyEntry)keyStore.GetEntry(keyName, null)).Certificate?.PublicKey.GetEncoded();
        const int linuxPublicKeyTokens = 26;
        // Some encryption libraries require a different public key.
        byte[] publicKey = new byte[output.Length - linuxPublicKeyTokens];
        System.Array.Copy(output, linuxPublicKeyTokens, publicKey, 0, publicKey.Length);
        return output;
      }
      catch (Exception exception)
      {
        Logging.Logging.InternalLog(LogLevel.Error, @"Excepting exporting Public Key: " + exception?.Message);
        return new byte[0];
      }
    }

    /// <summary>
    /// Signs the given data by the given keyname.
    /// </summary>
    /// <param name="data">The data to sign.</param>
    /// <param name="keyName">The alias for the key.</param>
    /// <returns></returns>
    internal static byte[] Sign(byte[] data, string keyName)
    {
      // Every failure returns an empty array, so callers must check the length instead of catching
      // exceptions. The signature uses SHA256withECDSA, so the alias must hold an EC key.
      try
      {
        KeyStore keyStore = KeyStore.GetInstance(KeyStoreProvider);
        keyStore.Load(null);
        // If the alias is missing, this is null and the next use throws, which the general handler
        // catches. A non-key-pair entry throws InvalidCastException here.
        KeyStore.PrivateKeyEntry privateKey = (KeyStore.PrivateKeyEntry)keyStore.GetEntry(keyName, null);
        Signature signature = Signature.GetInstance(SignatureAlgorithm);

        signature.InitSign(privateKey.PrivateKey);
        signature.Update(data);

        return signature.Sign();
      }
      catch (UserNotAuthenticatedException e)
      {
        Logging.Logging.InternalLog(LogLevel.Info, @"UserNotAuthenticatedException: " + e?.Message);
        ShowAuthenticationScreen();
        return new byte[0];
      }
      catch (KeyPermanentlyInvalidatedException invalidatedException)
      {
        Logging.Logging.InternalLog(LogLevel.Info, @"KeyPermanentlyInvalidatedException: " + invalidatedException?.Message);
        Toast.MakeText(Application.Context, @"Key is invalid" + '\n' + invalidatedException.Message, ToastLength.Long)?.Show();
        return new byte[0];
      }
      catch (InvalidCastException d)
      {
        Logging.Logging.InternalLog(LogLevel.Error, @"InvalidCastException: " + d?.Message);
        return new byte [0];
      }
      catch (Exception e)
      {
        Logging.Logging.InternalLog(LogLevel.Error, @"Could not create KeyPair: " + e?.Message);
        return new byte[0];
      }
    }

    /// <summary>
    /// Deletes the reference based on the given keyName.
    /// </summary>
    /// <param name="keyName">The alias for the key.</param>
    /// <returns>True if deleted, otherwise false.</returns>
    internal static bool Delete(string keyName)
    {
      // True only means that loading the store and deleting the entry did not throw.
      try
      {
        KeyStore keyStore = KeyStore.GetInstance(KeyStoreProvider);
        keyStore.Load(null);
        keyStore.DeleteEntry(keyName);
        return true;
      }
      catch (Exception e)
      {
        Logging.Logging.InternalLog(LogLevel.Error, @"Failed deleting key: " + e?.Message);
        return false;
      }
    }
  }
}
