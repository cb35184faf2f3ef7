/*
 * Pairs a State value with a nullable access code string.
 */
using Newtonsoft.Json;

namespace BraroNix.DeviceBinding.Responses
{
    internal class DirectRegistrationResponse
    {
        public State State { get; set; }

        public string? AccessCode { get; set; }
    }
}
