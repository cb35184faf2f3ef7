/*
 * Groups user key, app id, app instance and a signed app-instance value; every property is a
 * nullable string.
 */
namespace BraroNix.DeviceBinding.Requests
{
    internal class DirectRegistrationRequest
    {
        public string? UserKey { get; set; }

        public string? AppId { get; set; }

        public string? AppInstance { get; set; }

        public string? SignedAppInstance { get; set; }
    }
}
