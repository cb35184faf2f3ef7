/*
 * Extends the pin validation payload with the token bytes that are to be signed.
 */
using System;

namespace BraroNix.PinServer.Shared.Requests
{
  [Serializable]
  internal class SignTokenRequest : ValidatePinRequest
  { 
    public byte[] Token { get; set; }
  }
}
