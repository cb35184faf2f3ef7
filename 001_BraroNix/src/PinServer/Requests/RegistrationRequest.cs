/*
 * Serializable registration request whose fields are all raw byte arrays, including the PIN hash.
 */
using System;

namespace BraroNix.PinServer.Requests
{
    [Serializable]
    class RegistrationRequest
    {
        public byte[] RandomValueBytes { get; set; }
        public byte[] RandomKeyBytes { get; set; }
        public byte[] UserId { get; set; }

        public byte[] PinHash { get; set; }
    }
}
