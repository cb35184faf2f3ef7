/*
 * Public string pair, exposed through PincodeVerificationResult.LoginResponse.
 */
namespace BraroNix.PinServer.Responses
{
    public class LoginDataReponse
    {
        public string RandomValueData { get; set; }
        public string RandomKeyData { get; set; }
    }
}
