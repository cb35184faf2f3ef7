/*
 * Carries a registration's Guid identifier together with its raw byte data.
 */
using System;

namespace BraroNix.PinServer
{
  internal class RegistrationResponse
  {
    public Guid Id { get; set; }
    public byte[] Data { get; set; }
  }
}
