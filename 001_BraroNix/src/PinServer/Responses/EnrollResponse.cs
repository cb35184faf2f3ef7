/*
 * Reply carrying a random key and a random value as strings.
 */
namespace BraroNix.PinServer.Responses
{
    class EnrollResponse
    {
        public string Base64RandomKey { get; set; }
        public string Base64RandomValue { get; set; }
    }
}
