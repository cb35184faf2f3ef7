/*
 * Holds the device-binding response payloads. All but the access-code and authentication responses
 * report a State, and only the enrollment challenge adds a confirmation flag and an error message.
 */
namespace BraroNix.DeviceBinding
{
  internal class AccessCodeResponse
  {
    public string AccessCode { get; set; }
  }

  internal class AuthenticationResponse
  {
    public string JsonWebToken { get; set; }
  }

  internal class DeleteRegistrationResponse
  {
    public State State { get; set; }
  }

  internal class DirectRegistrationResponse
  {
    public State State { get; set; }
    public string AccessCode { get; set; }
  }
  internal class EnrollmentChallengeResponse
  {
    public State State { get; set; }
    public bool RequiresConfirmation { get; set; }
    public string ErrorMessage { get; set; }
  }
  internal class UserRegistrationResponse
  {
    public State State { get; set; }
  }
}
