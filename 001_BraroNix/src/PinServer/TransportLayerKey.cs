/*
 * Builds a transport key from random bytes, 32 by default, and their SHA-256 hash. The hash serves
 * as the AES-256 key, and the random bytes are what EncryptData RSA-wraps.
 */
using System.Security.Cryptography;

namespace BraroNix.PinServer;

internal class TransportLayerKey {
    internal byte[] Key { get; set; }

    internal byte[] RandomBytes { get; set; }

    internal static TransportLayerKey Generate(int randomBytesLength = 32)
    {
        var randomBytes = RandomNumberGenerator.GetBytes(randomBytesLength);

        byte[] sha256Key;
        using (var sha256 = SHA256.Create())
        {
            sha256Key = sha256.ComputeHash(randomBytes);
        }

        return new TransportLayerKey { Key = sha256Key, RandomBytes = randomBytes };
    }
}
