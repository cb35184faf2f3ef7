/*
 * Reply pairing a Guid identifier with a byte-array payload.
 */
using System;

namespace BraroNix.PinServer.Responses
{
    class RegistrationResponse
    {
        public Guid Id { get; set; }
        public byte[] Data { get; set; }
    }
}
