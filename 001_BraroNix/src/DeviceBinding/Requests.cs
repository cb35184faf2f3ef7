/*
 * Holds the request payloads for the device-binding calls as plain bags of string properties with
 * no logic of their own. The classes are internal, so only this assembly builds them.
 */
namespace BraroNix.DeviceBinding
{
  internal class AccessCodeRequest
  {
    public string AppId { get; set; }
    public string AppInstance { get; set; }
  }

  internal class AuthenticationRequest
  {
    public string AppId { get; set; }
    public string AppInstance { get; set; }
    public string SignedAccessCode { get; set; }
  }

  internal class DeleteRegistrationRequest
  {
    public string UserKey { get; set; }
    public string AppId { get; set; }
  }

  internal class DirectRegistrationRequest
  {
    public string UserKey { get; set; }
    public string AppId { get; set; }
    public string AppInstance { get; set; }
    public string SignedAppInstance { get; set; }
  }

  internal class EnrollmentChallengeRequest
  {
    public string UserKey { get; set; }
    public string AppId { get; set; }
    public string AppInstance { get; set; }
    public string PublicKey { get; set; }
    /// <summary>
    /// Of the requests here, only enrollment carries a PublicKey, and it is sent with the signed
    /// access code.
    /// </summary>
    public string SignedAccessCode { get; set; }
  }

  internal class UserRegistrationRequest
  {
    public string EmailAddress { get; set; }
    public string AppId { get; set; }
  }
}
