/*
 * Wraps request payloads in a hybrid scheme and unwraps AES replies. EncryptData AES-CBC-encrypts
 * the data with a transport key, RSA-encrypts that key's random bytes with the given XML public
 * key, and returns both in a DataContainer. AesEncrypt puts the 16-byte IV before the ciphertext,
 * and DecryptData expects that same IV-then-ciphertext layout.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BraroNix.Extensions;

namespace BraroNix.PinServer;

internal static class PinServerTransport
{
    private const int _keySize = 128;
    private const int _keySizeRSA = 3072;

    /// <exception cref="ArgumentNullException">Thrown when <paramref name="data"/> or <paramref name="publickey"/> is <see langword="null" />.</exception>
    internal static DataContainer EncryptData(byte[] data, string publickey, TransportLayerKey aesKey = null)
    {
        if (data == null) throw new ArgumentNullException(nameof(data));
        if (publickey == null) throw new ArgumentNullException(nameof(publickey));

        // A caller's key is kept when given, so the caller can decrypt the reply with it;
        // otherwise a new key is made.
        aesKey = aesKey ?? TransportLayerKey.Generate();

        byte[] localBytes;
        using (var rsa = new RSACryptoServiceProvider(_keySizeRSA))
        {
            // FromXmlString replaces the provider's own key with the given public key, and
            // PersistKeyInCsp false keeps nothing in a key container.
            rsa.PersistKeyInCsp = false;
            rsa.FromXmlString(publickey);
            // Uses OAEP padding (true). Only RandomBytes are wrapped; the AES key is their SHA-256
            // hash, so the key itself is not in the container.
            localBytes = rsa.Encrypt(aesKey.RandomBytes, true);
        }

        return new DataContainer(AesEncrypt(data, aesKey.Key), localBytes);
    }

    /// <exception cref="ArgumentNullException">Thrown when <paramref name="key"/> or <paramref name="value"/> is <see langword="null" />.</exception>
    internal static byte[] DecryptData(byte[] key, byte[] value)
    {
        if (key == null) throw new ArgumentNullException(nameof(key));
        if (value == null) throw new ArgumentNullException(nameof(value));

        byte[] updatedValue;

        // The first 16 bytes are the IV and the rest is ciphertext; a value shorter than 16 bytes
        // makes these copies throw before the try.
        var iv = new byte[16];
        Array.Copy(value, iv, 16);

        var dataValue = new byte[value.Length - 16];
        Array.Copy(value, 16, dataValue, 0, dataValue.Length);
        value = dataValue;

        using (var aes = Aes.Create())
        {
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.ISO10126;
            try
            {
                using (var decryptor = aes.CreateDecryptor(key, iv))
                using (var msDecrypt = new MemoryStream(value))
                using (var csEncrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    updatedValue = csEncrypt.ReadAllBytes();
                }
            }
            catch (Exception) {
                // Any decryption failure, such as a wrong key or bad padding, yields an empty
                // array instead of an exception.
                return new byte[0];
            }
            aes.Clear();
        }

        return updatedValue;
    }

    private static byte[] AesEncrypt(byte[] input, byte[] key)
    {
        byte[] outBytes;

        using (var aes = Aes.Create()) {
            // A new random IV for each call is written ahead of the ciphertext, so DecryptData can
            // read it back.
            aes.GenerateIV();
            var iv = aes.IV;
            aes.Padding = PaddingMode.ISO10126;
            aes.Mode = CipherMode.CBC;

            // The passed key, a 32-byte SHA-256 hash from TransportLayerKey, means AES-256 and
            // overrides the generated default key.
            using (var encryptor = aes.CreateEncryptor(key, iv))
            using (var msEncrypt = new MemoryStream())
            {
                msEncrypt.Write(iv, 0, iv.Length);

                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    csEncrypt.Write(input, 0, input.Length);
                    csEncrypt.FlushFinalBlock();
                    // Read after FlushFinalBlock so the final padded block is included.
                    outBytes = msEncrypt.ToArray();
                }
            }
            aes.Clear();
        }

        return outBytes;
    }
}
