/*
 * Turns a string into password-protected Base64 text and back. PwdEncrypt derives a 256-bit key
 * with PwdKey and makes a fresh IV. It then writes one length byte, the IV and the ciphertext from
 * EncryptStringToBytes. PwdDecrypt parses that same layout, so the two methods must keep it in
 * step. Both derive keys from the one class-wide salt, so a given password and iteration count
 * always yield the same key.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace BraroNix.Internal;

static class InternalEncrypt
{
    /// <summary>
    /// Every PwdKey call uses this salt, so encrypt and decrypt derive matching keys only while it
    /// stays the same; changing it leaves earlier output unreadable.
    /// </summary>
    private static readonly byte[] PwdSalt = Encoding.ASCII.GetBytes("PWD_SALT_PLACEHOLDER");

    /// <summary>
    /// Encrypts a string with a password
    /// </summary>
    /// <param name="password"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    internal static string PwdEncrypt(string password, string data)
    {
        using var rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.GenerateKey();
        // The key depends only on the password; the random IV from the next line is what makes two
        // encryptions of the same text differ.
        rijndaelManaged.Key = PwdKey(password);
        rijndaelManaged.GenerateIV();
        using var memoryStream = new MemoryStream();
        // Add Length of IV so we know how many bytes are IV later
        memoryStream.WriteByte((byte)rijndaelManaged.IV.Length);
        memoryStream.Write(rijndaelManaged.IV, 0, rijndaelManaged.IV.Length);
        var encryptedBytes = EncryptStringToBytes(data, rijndaelManaged.Key, rijndaelManaged.IV);
        memoryStream.Write(encryptedBytes, 0, encryptedBytes.Length);
        return Convert.ToBase64String(memoryStream.ToArray());
    }

    /// <summary>
    /// Decrypts a string with a password
    /// </summary>
    /// <param name="password"></param>
    /// <param name="data"></param>
    /// <param name="iterations"></param>
    /// <returns></returns>
    internal static string PwdDecrypt(string password, string data, int? iterations = default)
    {
        using var rijndaelManaged = new RijndaelManaged();
        // Lets callers read data derived with another iteration count; PwdEncrypt always uses the
        // 10000 default.
        if (iterations != null)
        {
            rijndaelManaged.Key = PwdKey(password, (int)iterations);
        }
        else
        {
            rijndaelManaged.Key = PwdKey(password);
        }
        using var memoryStream = new MemoryStream(Convert.FromBase64String(data));
        // First byte contains length of IV
        var ivLength = memoryStream.ReadByte();
        var iv = new byte[ivLength];
        memoryStream.Read(iv, 0, ivLength);
        rijndaelManaged.IV = iv;
        var cryptoTransform = rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV);
        using var streamReader = new StreamReader(new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read), Encoding.UTF8);
        // Decryption runs lazily while ReadToEnd pulls from the CryptoStream, so a wrong key
        // usually surfaces here as a padding error and becomes SecurityException; Base64 or IV
        // errors raised earlier are not wrapped.
        try
        {
            return streamReader.ReadToEnd();
        }
        catch
        {
            throw new SecurityException("Invalid password or invalid data");
        }
    }

    /// <summary>
    /// Derives a 256 bit key from a password
    /// </summary>
    /// <param name="password"></param>
    /// <param name="iterations"></param>
    /// <returns></returns>
    private static byte[] PwdKey(string password, int iterations = 10000)
    {
        byte[] pasKey;
        using (var passDerivationKey = new Rfc2898DeriveBytes(password, PwdSalt, iterations, HashAlgorithmName.SHA1))
        {
            // PBKDF2 with SHA-1 yields 32 bytes, which is a 256-bit key.
            pasKey = passDerivationKey.GetBytes(32);
        }
        return pasKey;
    }

    /// <summary>
    /// Encrypts a string with the given key and IV
    /// </summary>
    /// <param name="plainText"></param>
    /// <param name="key"></param>
    /// <param name="iv"></param>
    /// <returns></returns>
    private static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] iv)
    {
        // An empty string is rejected too, so PwdEncrypt throws for "".
        if (plainText == null || plainText.Length <= 0)
        {
            throw new ArgumentNullException(nameof(plainText));
        }

        if (key == null || key.Length == 0)
        {
            throw new ArgumentNullException(nameof(key));
        }

        if (iv == null || iv.Length == 0)
        {
            throw new ArgumentNullException(nameof(iv));
        }

        byte[] encrypted;
        using (RijndaelManaged rijndaelAlg = new RijndaelManaged())
        {
            rijndaelAlg.Key = key;
            rijndaelAlg.IV = iv;
            var encryptor = rijndaelAlg.CreateEncryptor(rijndaelAlg.Key, rijndaelAlg.IV);
            using var memoryStream = new MemoryStream();
            using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            // Disposing the writer closes the CryptoStream, which writes the final padded block;
            // ToArray must come after this block or that block is missing.
            using (var streamWriter = new StreamWriter(cryptoStream))
            {
                streamWriter.Write(plainText);
            }

            encrypted = memoryStream.ToArray();
        }

        return encrypted;
    }
}
