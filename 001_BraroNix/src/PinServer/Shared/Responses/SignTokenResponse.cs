/*
 * Holds the signature bytes returned for a sign-token request.
 */
namespace BraroNix.PinServer.Shared.Responses
{
  public class SignTokenResponse
  { 
    public byte[] Signature { get; set; }
  }
}
