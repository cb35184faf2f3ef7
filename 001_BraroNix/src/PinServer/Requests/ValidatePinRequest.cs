/*
 * Serializable PIN-check request. SignTokenRequest inherits these fields, so changes here reach
 * both.
 */
using System;

namespace BraroNix.PinServer.Requests
{
    [Serializable]
    class ValidatePinRequest
    {
        public byte[] OneTimeCredentialKey { get; set; }
        public byte[] HashedPin { get; set; }
        public int SessionCounter { get; set; }

        public byte[] RandomBytesMask { get; set; }
    }
}
