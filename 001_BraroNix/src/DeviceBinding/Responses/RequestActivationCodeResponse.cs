/*
 * Public holder whose only member is a State value.
 */
using Newtonsoft.Json;

namespace BraroNix.DeviceBinding.Responses
{
    public class RequestActivationCodeResponse
    {
        public State State { get; set; }
    }
}
