/*
 * Carries app id, app instance and a signed access code together, all nullable strings.
 */
namespace BraroNix.DeviceBinding.Requests
{
    internal class AuthenticationRequest
    {
        public string? AppId { get; set; }

        public string? AppInstance { get; set; }

        public string? SignedAccessCode { get; set; }
    }
}
