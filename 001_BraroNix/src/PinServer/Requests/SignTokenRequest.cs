/*
 * Adds an optional Token to ValidatePinRequest; it stays null unless set.
 */
using System;

namespace BraroNix.PinServer.Requests
{
    [Serializable]
    class SignTokenRequest : ValidatePinRequest
    {
        public byte[] Token { get; set; } = null;
    }
}
