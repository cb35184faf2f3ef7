/*
 * Public results for decrypting, registering and verifying, each a PincodeResultStatus with the
 * outcome's data. Callers should read the status before relying on the other properties.
 */
using BraroNix.PinServer.Responses;

namespace BraroNix.PinServer.Results
{
    public class DecryptSecretResult
    {

        public PincodeResultStatus PincodeResultStatus { get; set; }
        public string Secret { get; set; }

    }


    public class PincodeRegistrationResult
    {
        public PincodeResultStatus PincodeResultStatus { get; set; }

        public byte[] DatabaseEncryptionKey { get; set; }
        public byte [] DatabaseSecureData { get; set; }

    }

    public class PincodeVerificationResult
    {
        public PincodeResultStatus PincodeResultStatus { get; set; }
        /// <summary>
        /// LoginDataReponse keeps its values as strings, while the key beside it is raw bytes.
        /// </summary>
        public LoginDataReponse LoginResponse { get; set; }

        public byte[] DatabaseEncryptionKey { get; set; }

    }
}
