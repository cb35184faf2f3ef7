/*
 * Public result types for pin-server operations. Each pairs a PincodeResultStatus with the payload
 * the operation returns, and unregister returns the status alone.
 */
using BraroNix.PinServer.Shared.Responses;

namespace BraroNix.PinServer
{
  public class DecryptSecretResult
  {
    public PincodeResultStatus PincodeResultStatus { get; set; }
    public string Secret { get; set; }
  }

  public class PincodeRegistrationResult
  {
    public PincodeResultStatus PincodeResultStatus { get; set; }
    public byte[] DatabaseEncryptionKey { get; set; }
    public byte[] DatabaseSecureData { get; set; }
  }

  public class PincodeUnregisterResult
  {
    public PincodeResultStatus PincodeResultStatus { get; set; }
  }
  
  public class PincodeVerificationResult
  {
    public PincodeResultStatus PincodeResultStatus { get; set; }
    /// <summary>
    /// Both the login data and the key start as null and stay null unless they are set, so callers
    /// should check them before use.
    /// </summary>
    public LoginDataReponse LoginResponse { get; set; } = null;
    public byte[] DatabaseEncryptionKey { get; set; } = null;
  }

  public class SignTokenResult
  { 
    public PincodeResultStatus PincodeResultStatus { get; set; }
    public SignTokenResponse SignTokenResponse { get; set; }
  }
}
