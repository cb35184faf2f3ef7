/*
 * Gathers user key, app id, app instance, a public key and a signed access code; each property is
 * a nullable string set on its own.
 */
namespace BraroNix.DeviceBinding.Requests
{
    internal class EnrollmentChallengeRequest
    {
        public string? UserKey { get; set; }

        public string? AppId { get; set; }

        public string? AppInstance { get; set; }

        public string? PublicKey { get; set; }

        public string? SignedAccessCode { get; set; }
    }
}
