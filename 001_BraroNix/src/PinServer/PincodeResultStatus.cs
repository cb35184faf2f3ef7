/*
 * Outcome codes for pin-server calls, from success to connectivity, registration and server
 * failures.
 */
namespace BraroNix.PinServer
{
  public enum PincodeResultStatus
  {
    PincodeSuccess,
    PincodeFailed,
    NoConnectivity,
    NoRegistration,
    NetworkTimeout,
    ServerError,
    UnknownException
  }
}
