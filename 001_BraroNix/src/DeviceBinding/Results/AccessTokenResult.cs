/*
 * Public result pairing a nullable token string with a State value.
 */
namespace BraroNix.DeviceBinding.Results
{
    public class AccessTokenResult
    {
        public string? JsonWebToken { get; set; }

        public State State { get; set; }
    }
}
