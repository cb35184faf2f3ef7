/*
 * Public data holder with an email address and an app id, both nullable.
 */
namespace BraroNix.DeviceBinding.Requests
{
    public class RequestActivationCodeRequest
    {
        public string? EmailAddress { get; set; }

        public string? AppId { get; set; }
    }
}
