/*
 * Pairs a nullable access code string with a State value.
 */
namespace BraroNix.DeviceBinding.Responses
{
    internal class AccessCodeResponse
    {
        public string? AccessCode { get; set; }

        public State State { get; set; }
    }
}
