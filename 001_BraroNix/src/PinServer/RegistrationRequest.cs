/*
 * Groups pin-server payloads: request classes marked Serializable with raw byte-array fields,
 * response classes with string fields, and RegistrationData. RegistrationData pairs a user id and
 * key data with a session counter and a byte limit.
 */
using System;
using BraroNix.PinServer.Shared.Requests;

namespace BraroNix.PinServer
{
  [Serializable]
  internal class RegistrationRequest
  {
    public byte[] RandomValueBytes { get; set; }
    public byte[] RandomKeyBytes { get; set; }
    public byte[] UserId { get; set; }
    public byte[] PinHash { get; set; }
  }

  /// <summary>
  /// SignTokenRequest derives from this class, so any field added here also goes into token-signing
  /// requests.
  /// </summary>
  [Serializable]
  internal class ValidatePinRequest
  {
    public byte[] OneTimeCredentialKey { get; set; }
    public byte[] HashedPin { get; set; }
    public int SessionCounter { get; set; }
    public byte[] RandomBytesMask { get; set; }
  }

  internal class DataPowerResponse
  {
    public string Message { get; set; }
  }

  internal class EnrollResponse
  {
    public string Base64RandomKey { get; set; }
    public string Base64RandomValue { get; set; }
  }

  public class LoginDataReponse
  {
    public string RandomValueData { get; set; }
    public string RandomKeyData { get; set; }
  }

  internal class RegistrationData
  {
    public byte[] UserId { get; set; }
    public byte[] KeyData { get; set; }
    public int SessionCounter { get; set; }
    public int MaxBytes { get; set; }
  }
}
