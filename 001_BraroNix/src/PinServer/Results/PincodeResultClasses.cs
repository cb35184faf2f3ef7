/*
 * Public unregister and token-signing results, each led by a PincodeResultStatus.
 */
using BraroNix.PinServer.Responses;

namespace BraroNix.PinServer.Results
{
    public class PincodeUnregisterResult
    {
        public PincodeResultStatus PincodeResultStatus { get; set; }
    }

    public class SignTokenResult
    {
        public PincodeResultStatus PincodeResultStatus { get; set; }
        public SignTokenResponse SignTokenResponse { get; set; }
    }
}
