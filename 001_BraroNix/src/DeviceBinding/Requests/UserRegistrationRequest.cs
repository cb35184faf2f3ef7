/*
 * Internal data holder carrying an email address and an app id, both nullable.
 */
namespace BraroNix.DeviceBinding.Requests
{
    internal class UserRegistrationRequest
    {
        public string? EmailAddress { get; set; }

        public string? AppId { get; set; }
    }
}
