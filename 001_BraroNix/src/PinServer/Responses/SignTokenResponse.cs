/*
 * Public reply holding signature bytes, returned inside SignTokenResult.
 */
namespace BraroNix.PinServer.Responses
{
    public class SignTokenResponse
    {
        public byte[] Signature { get; set; }
    }
}
