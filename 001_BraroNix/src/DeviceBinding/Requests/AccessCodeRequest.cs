/*
 * Plain data holder pairing an app id with an app instance value, both nullable.
 */
namespace BraroNix.DeviceBinding.Requests
{
    internal class AccessCodeRequest
    {
        public string? AppId { get; set; }

        public string? AppInstance { get; set; }
    }
}
