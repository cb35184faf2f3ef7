/*
 * Holds a user key and an app id, both nullable strings.
 */
namespace BraroNix.DeviceBinding.Requests
{
    internal class DeleteRegistrationRequest
    {
        public string? UserKey { get; set; }

        public string? AppId { get; set; }
    }
}
