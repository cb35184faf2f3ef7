/*
 * User id and key data as bytes, plus the SessionCounter and MaxBytes integers.
 */
namespace BraroNix.PinServer.Responses
{
    class RegistrationData
    {
        public byte[] UserId { get; set; }
        public byte[] KeyData { get; set; }
        public int SessionCounter { get; set; }
        public int MaxBytes { get; set; }
    }
}
