/*
 * Holds Encrypt's outputs: both combined random masks, the AES ciphertext and the raw AES key.
 */
namespace BraroNix.PinServer;

internal class CryptoParts
{
    public byte[] RandomValueBytes { get; set; }
    public byte[] RandomKeyBytes { get; set; }
    public byte[] ValueData { get; set; }
    public byte[] KeyData { get; set; }
}
