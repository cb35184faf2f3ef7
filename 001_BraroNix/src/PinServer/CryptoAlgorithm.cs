/*
 * Encrypts a user secret for registration and later decrypts it, using two layers of XOR masking
 * around AES-CBC. Encrypt pads the secret and XORs it with a fresh random mask that is folded with
 * the server's random value. It then AES-encrypts the result with a new key and IV, and stores IV
 * followed by key in the registration, masked the same way with the server's random key. Decrypt
 * reverses these steps: it unmasks the IV-and-key block, splits it, AES-decrypts, removes the
 * value mask and decodes the padding back to UTF-8.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using BraroNix.Extensions;

namespace BraroNix.PinServer;

internal class CryptoAlgorithm : ICryptoAlgorithm
{
    private const int _keySize = 128;

    /// <exception cref="ArgumentNullException">Thrown when <paramref name="randomBytesKey"/>, <paramref name="bytesKey"/> or <paramref name="randomBytesValue"/> is <see langword="null" />.</exception>
    public string Decrypt(byte[] randomBytesKey, byte[] bytesKey, byte[] randomBytesValue, byte[] value)
    {
        if (randomBytesKey == null) throw new ArgumentNullException(nameof(randomBytesKey));
        if (bytesKey == null) throw new ArgumentNullException(nameof(bytesKey));
        if (randomBytesValue == null) throw new ArgumentNullException(nameof(randomBytesValue));
        if (value == null) throw new ArgumentNullException(nameof(value));

        // Copying first means the XOR below works on this buffer and not on the caller's bytesKey,
        // which the instance passes straight from its stored registration record.
        var bytes = new byte[bytesKey.Length];
        Array.Copy(bytesKey, bytes, bytes.Length);
        XorHelper.ApplyXor(bytes, randomBytesKey);

        using (var aes = Aes.Create())
        {
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.ISO10126;

            // Sizes come from the new Aes object's defaults of a 32-byte key and a 16-byte IV. A
            // 48-byte unmasked block therefore splits into bytes 0-15 as the IV and bytes 16-47 as
            // the key.
            var localKey = new byte[aes.Key.Length];
            var iv = new byte[aes.IV.Length];

            Array.Copy(bytes, iv, iv.Length);
            Array.Copy(bytes, iv.Length, localKey, 0, localKey.Length);

            using (var decryptor = aes.CreateDecryptor(localKey, iv))
            using (var msDecrypt = new MemoryStream(value))
            using (var csEncrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
            {
                value = csEncrypt.ReadAllBytes();
            }
            aes.Clear();
        }

        // XOR with randomBytesValue undoes Encrypt's value mask when it holds the same bytes; only
        // then is the padding decoded.
        XorHelper.ApplyXor(value, randomBytesValue);
        return System.Text.Encoding.UTF8.GetString(BraroNix.Security.Encoding.DecodeByteArrayWithPadding(value));
    }

    /// <exception cref="ArgumentNullException">Thrown when <paramref name="secret"/> or <paramref name="registration"/> or <paramref name="serverRandomKey"/>  or <paramref name="serverRandomValue"/>  is <see langword="null" />.</exception>
    public CryptoParts Encrypt(string secret, Responses.RegistrationData registration, byte[] serverRandomKey, byte[] serverRandomValue)
    {
        if (secret == null) throw new ArgumentNullException(nameof(secret));
        if (registration == null) throw new ArgumentNullException(nameof(registration));
        if (serverRandomKey == null) throw new ArgumentNullException(nameof(serverRandomKey));
        if (serverRandomValue == null) throw new ArgumentNullException(nameof(serverRandomValue));

        // The padding helper gets serverRandomValue.Length, and the mask below is made exactly as
        // long as its output so the XOR covers every byte.
        var encodedBytes = BraroNix.Security.Encoding.EncodeByteArrayWithPadding(System.Text.Encoding.UTF8.GetBytes(secret), serverRandomValue.Length);
        
        // This combined mask (fresh random bytes folded with the server value) is what goes back
        // to the caller and on to the server as RandomValueBytes.
        var randomValueBytes = RandomNumberGenerator.GetBytes(encodedBytes.Length);
        XorHelper.ApplyXor(randomValueBytes, serverRandomValue);

        var maskedValue = XorHelper.ApplyXor(encodedBytes, randomValueBytes);

        byte[]? valueData = null;
        byte[]? localKey = null;

        using (var aes = Aes.Create())
        {
            aes.Mode = CipherMode.CBC;
            aes.BlockSize = _keySize;
            aes.GenerateIV();
            aes.GenerateKey();

            // KeyData holds the IV followed by the key, 16 + 32 = 48 bytes with default sizes.
            // Decrypt and the verification path rely on this layout, and the block is masked
            // before the method returns.
            registration.KeyData = new byte[aes.Key.Length + aes.IV.Length];
            localKey = new byte[aes.Key.Length];
            Array.Copy(aes.Key, localKey, localKey.Length);
            Array.Copy(aes.IV, registration.KeyData, aes.IV.Length);
            Array.Copy(aes.Key, 0, registration.KeyData, aes.IV.Length, aes.Key.Length);

            using (var encryptor = aes.CreateEncryptor())
            using (var msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    csEncrypt.Write(maskedValue, 0, maskedValue.Length);
                    // FlushFinalBlock writes the last padded block; without it, ToArray below
                    // would miss the end of the ciphertext.
                    csEncrypt.FlushFinalBlock();
                }
                valueData = msEncrypt.ToArray();
            }
        }

        // The key block gets the same masking as the value: random bytes of KeyData's length,
        // folded with serverRandomKey and XORed in, so the registration keeps only the masked
        // form.
        var randomKeyBytes = RandomNumberGenerator.GetBytes(registration.KeyData.Length);
        XorHelper.ApplyXor(randomKeyBytes, serverRandomKey);

        var maskedKey = XorHelper.ApplyXor(registration.KeyData, randomKeyBytes);
        registration.KeyData = maskedKey;

        return new CryptoParts {
            RandomKeyBytes = randomKeyBytes,
            RandomValueBytes = randomValueBytes,
            ValueData = valueData,
            KeyData = localKey,
        };
    }
}
