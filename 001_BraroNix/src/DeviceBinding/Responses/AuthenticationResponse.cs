/*
 * Bundles a nullable token string and a nullable message with a State value.
 */
namespace BraroNix.DeviceBinding.Responses
{
    internal class AuthenticationResponse
    {
        public string? JsonWebToken { get; set; }

        public State State { get; set; }

        public string? Message { get; set; }
    }
}
