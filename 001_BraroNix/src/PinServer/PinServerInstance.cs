/*
 * Carries out PIN registration, verification, token signing, secret decryption and deregistration
 * against the PIN server, keeping one RegistrationData record in secure storage. Registration
 * fetches server random values, encrypts the secret through ICryptoAlgorithm, sends the masks to
 * the server and stores the record only after the server accepts it. Verification and signing
 * raise a stored session counter, hash it with the PIN hash and send the request through the
 * RSA/AES transport; the counter is rolled back when the call errors. InitializeAsync,
 * registration and deregistration set IsRegistered to match whether the record exists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BraroNix.Configuration;
using BraroNix.Extensions;
using BraroNix.Logging;
using BraroNix.Network;
using BraroNix.PinServer.Requests;
using BraroNix.PinServer.Responses;
using BraroNix.PinServer.Results;
using BraroNix.Security;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;

namespace BraroNix.PinServer;

internal class PinServerInstance
{
    private readonly ICryptoAlgorithm _cryptoAlgorithm;
    private readonly string _publicKey;
    private readonly Configuration.Configuration _configuration;
    private readonly SecureValueStorage<RegistrationData> _secureValueStorageRegistration;
    /// <summary>
    /// Sent with every request, so the server sees the AppId on each call.
    /// </summary>
    private readonly Dictionary<string, string> _requestHeaders;

    internal bool IsRegistered { get; private set; }

    internal PinServerInstance(TargetEnvironment targetEnvironment, string appId, string publicKeyApp) {
        _cryptoAlgorithm = new CryptoAlgorithm();
        _publicKey = publicKeyApp;
        _configuration = Configuration.Configuration.GetConfiguration(targetEnvironment);
        // All registration state lives under this single storage entry, which the PIN operations
        // read, overwrite or delete.
        _secureValueStorageRegistration = SecureValueStorage<RegistrationData>.Initialize("secureStorageDictionaryKey");

        _requestHeaders = new Dictionary<string, string>
        {
            { "AppId", appId }
        };
    }

    internal async Task InitializeAsync()
    {
        var dictionary = await _secureValueStorageRegistration.GetValueAsync();
        // Any stored record counts as registered; its contents are not checked here.
        IsRegistered = dictionary != null;
    }

    internal async Task<PincodeRegistrationResult> RegisterPincodeAsync(byte[] pincodeHash, string secret)
    {
        // Only a known non-internet state stops the call; Unknown is let through, so the request
        // is still attempted when the platform can't tell.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet && Connectivity.NetworkAccess != NetworkAccess.Unknown)
        {
            return new PincodeRegistrationResult { PincodeResultStatus = PincodeResultStatus.NoConnectivity };
        }

        // Enroll takes an empty container and must return two base64 random values, one for
        // masking the key and one for the value.
        var response = await Network.Network.PostAsync<EnrollResponse>(UrlBuilder.Combine(_configuration.PinServerUrl, "api/Registration/Enroll"), new DataContainer(), _configuration.PinServerDataPower, requestHeaders: _requestHeaders);

        // A successful reply with either value missing is treated as a failure. For example, a 200
        // reply without Base64RandomKey maps to ServerError, since its code is neither 0 nor a
        // timeout.
        if (response.IsSuccess is false || response.Result == null || string.IsNullOrEmpty(response.Result.Base64RandomKey) || string.IsNullOrEmpty(response.Result.Base64RandomValue))
        {
            return new PincodeRegistrationResult { PincodeResultStatus = ResultStatusForResponse(response) };
        }

        var serverRandomKey = Convert.FromBase64String(response.Result.Base64RandomKey);
        var serverRandomValue = Convert.FromBase64String(response.Result.Base64RandomValue);

        // MaxBytes keeps the server random value's length; verification later sizes its reply mask
        // from it.
        var registrationData = new RegistrationData
        {
            UserId = Guid.NewGuid().GetSha256Hash(),
            MaxBytes = serverRandomValue.Length
        };

        // Encrypt fills registrationData.KeyData with the masked IV-and-key block, so the record
        // must exist before this call.
        CryptoParts parts = _cryptoAlgorithm.Encrypt(secret, registrationData, serverRandomKey, serverRandomValue);

        var uri = UrlBuilder.Combine(_configuration.PinServerUrl, "api/Registration/AddRegistration?useJson=true");
        // The server receives the PIN hash, both combined masks and the user id, but not the AES
        // key or ciphertext, which only go back to the caller.
        var temporaryRequest = new RegistrationRequest
        {
            PinHash = pincodeHash,
            RandomKeyBytes = parts.RandomKeyBytes,
            RandomValueBytes = parts.RandomValueBytes,
            UserId = registrationData.UserId
        };
        // No transport key is passed, so the transport layer makes a fresh one for this request.
        var dataContainer = SerializeAndEncryptData(temporaryRequest);

        var responseMessage = await Network.Network.PostAsync<string>(uri, dataContainer, _configuration.PinServerDataPower, requestHeaders: _requestHeaders);

        if (responseMessage.IsSuccess is false)
        {
            return new PincodeRegistrationResult { PincodeResultStatus = ResultStatusForResponse(responseMessage) };
        }

        // The record is persisted only after the server accepts it, so a failed AddRegistration
        // leaves no local registration.
        await _secureValueStorageRegistration.SetValueAsync(registrationData, true);
        IsRegistered = true;

        // The caller gets the raw AES key and the ciphertext; ValueData is what DecryptSecretAsync
        // later takes as its secret argument.
        return new PincodeRegistrationResult { PincodeResultStatus = PincodeResultStatus.PincodeSuccess, 
                                               DatabaseEncryptionKey = parts.KeyData, DatabaseSecureData = parts.ValueData };
    }

    internal async Task<PincodeVerificationResult> VerifyPincodeAsync(byte[] pincodeHash)
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet && Connectivity.NetworkAccess != NetworkAccess.Unknown)
        {
            return new PincodeVerificationResult { PincodeResultStatus = PincodeResultStatus.NoConnectivity };
        }

        // Any exception below, including a missing stored record, ends as UnknownException.
        try
        {
            var registration = await _secureValueStorageRegistration.GetValueAsync();
            // The counter is raised and saved before the request, so each attempt hashes the PIN
            // with a new value.
            registration.SessionCounter++;
            await _secureValueStorageRegistration.SetValueAsync(registration, true);

            // The mask is MaxBytes plus 300 bytes, for example 364 bytes when the server value was
            // 64 bytes. It goes to the server inside the request and is XORed out of the reply
            // below.
            var randomBytesMask = System.Security.Cryptography.RandomNumberGenerator.GetBytes(registration.MaxBytes + 300);

            var temporaryRequest = new ValidatePinRequest
            {
                HashedPin = GetPinCodeHash(pincodeHash, registration.SessionCounter),
                OneTimeCredentialKey = registration.UserId,
                RandomBytesMask = randomBytesMask,
                SessionCounter = registration.SessionCounter
            };

            // This key is kept locally because the reply is decrypted with its AES key, while the
            // request carries only its RSA-wrapped random bytes.
            var transportKey = TransportLayerKey.Generate();

            var dataContainer = SerializeAndEncryptData(temporaryRequest, transportKey);

            var verificationResponse = await Network.Network.PostAsync<RegistrationResponse>(UrlBuilder.Combine(_configuration.PinServerUrl, "api/Verify/CheckPincode?useJson=true"), dataContainer,
                                                                                             _configuration.PinServerDataPower, requestHeaders: _requestHeaders);

            if (verificationResponse.IsSuccess is false || verificationResponse.Result == null)
            {
                // Only errors roll the counter back: an error message, an exception or a non-200
                // status. A 200 reply that is still unsuccessful or empty keeps the raised counter
                // and is reported as PincodeFailed.
                if (!string.IsNullOrEmpty(verificationResponse.ErrorMessage) || verificationResponse.Exception != null || verificationResponse.StatusCode != 200)
                {
                    //Error, roll back SessionCounter:
                    registration = await _secureValueStorageRegistration.GetValueAsync();
                    registration.SessionCounter--;
                    await _secureValueStorageRegistration.SetValueAsync(registration, true);

                    return new PincodeVerificationResult { PincodeResultStatus = ResultStatusForResponse(verificationResponse) };
                }
                return new PincodeVerificationResult { PincodeResultStatus = PincodeResultStatus.PincodeFailed };
            }
            else
            {
                // The reply is AES-decrypted with the transport key, then unmasked with
                // randomBytesMask, giving the JSON login data.
                var decrypted = PinServerTransport.DecryptData(transportKey.Key, verificationResponse.Result.Data);
                XorHelper.ApplyXor(decrypted, randomBytesMask);

                var responseData = JsonConvert.DeserializeObject<LoginDataReponse>(System.Text.Encoding.UTF8.GetString(decrypted));

                var bytesKey = new byte[registration.KeyData.Length];
                Array.Copy(registration.KeyData, bytesKey, bytesKey.Length);
                // Stored KeyData is still masked. XOR with the server's RandomKeyData restores the
                // IV-and-key block when those are the bytes that masked it at registration.
                XorHelper.ApplyXor(bytesKey, Convert.FromBase64String(responseData.RandomKeyData));

                // Skips the 16-byte IV and takes the 32-byte key, so bytes 16-47 of a 48-byte
                // block match the DatabaseEncryptionKey returned at registration.
                var dbEncryptionKey = new byte[32];
                Array.Copy(bytesKey, 16, dbEncryptionKey, 0, dbEncryptionKey.Length);

                return new PincodeVerificationResult
                {
                    PincodeResultStatus = PincodeResultStatus.PincodeSuccess,
                    DatabaseEncryptionKey = dbEncryptionKey,
                    LoginResponse = responseData
                };
            }
        }
        catch (Exception e)
        {
            Logging.Logging.InternalLog(LogLevel.Error, "Exception occured: " + e.Message);
            return new PincodeVerificationResult { PincodeResultStatus = PincodeResultStatus.UnknownException };
        }
    }

    internal async Task<SignTokenResult> SignTokenAsync(byte[] pincodeHash, byte[] token)
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet && Connectivity.NetworkAccess != NetworkAccess.Unknown)
        {
            return new SignTokenResult { PincodeResultStatus = PincodeResultStatus.NoConnectivity };
        }

        try
        {
            var registration = await _secureValueStorageRegistration.GetValueAsync();
            // Counter handling is the same as in verification: raised and saved before the call,
            // rolled back only on an error message, an exception or a non-200 status.
            registration.SessionCounter++;
            await _secureValueStorageRegistration.SetValueAsync(registration, true);

            var randomBytesMask = System.Security.Cryptography.RandomNumberGenerator.GetBytes(registration.MaxBytes + 300);

            var temporaryRequest = new SignTokenRequest
            {
                HashedPin = GetPinCodeHash(pincodeHash, registration.SessionCounter),
                OneTimeCredentialKey = registration.UserId,
                RandomBytesMask = randomBytesMask,
                SessionCounter = registration.SessionCounter,
                Token = token
            };

            var transportKey = TransportLayerKey.Generate();

            var dataContainer = SerializeAndEncryptData(temporaryRequest, transportKey);

            var verificationResponse = await Network.Network.PostAsync<SignTokenResponse>(UrlBuilder.Combine(_configuration.PinServerUrl, "api/Token/Sign?useJson=true"), dataContainer,
                                                                                           _configuration.PinServerDataPower, requestHeaders: _requestHeaders);

            if (verificationResponse.IsSuccess is false || verificationResponse.Result == null)
            {
                if (!string.IsNullOrEmpty(verificationResponse.ErrorMessage) || verificationResponse.Exception != null || verificationResponse.StatusCode != 200)
                {
                    //Error, roll back SessionCounter:
                    registration = await _secureValueStorageRegistration.GetValueAsync();
                    registration.SessionCounter--;
                    await _secureValueStorageRegistration.SetValueAsync(registration, true);

                    return new SignTokenResult { PincodeResultStatus = ResultStatusForResponse(verificationResponse) };
                }
                return new SignTokenResult { PincodeResultStatus = PincodeResultStatus.PincodeFailed };
            }

            // The server's SignTokenResponse is returned as received, without transport decryption
            // or unmasking.
            return new SignTokenResult
            {
                PincodeResultStatus = PincodeResultStatus.PincodeSuccess,
                SignTokenResponse = verificationResponse.Result
            };
        }
        catch (Exception e)
        {
            Logging.Logging.InternalLog(LogLevel.Error, "Exception occured: " + e.Message);
            return new SignTokenResult { PincodeResultStatus = PincodeResultStatus.UnknownException };
        }
    }
    internal async Task<DecryptSecretResult> DecryptSecretAsync(LoginDataReponse loginResponse, byte[] secret)
    {
        // Needs no connectivity, because decryption is local and uses the login response's random
        // values and the stored masked KeyData.
        if (IsRegistered is false)
        {
            return new DecryptSecretResult { PincodeResultStatus = PincodeResultStatus.NoRegistration };
        }

        try
        {
            var registration = await _secureValueStorageRegistration.GetValueAsync();
            // Arguments follow Decrypt's order: random key mask, masked IV-and-key block, random
            // value mask, ciphertext. Bad base64, a wrong key or bad padding throw and become
            // UnknownException.
            var secretString = _cryptoAlgorithm.Decrypt(Convert.FromBase64String(loginResponse.RandomKeyData), registration.KeyData, Convert.FromBase64String(loginResponse.RandomValueData), secret);

            return new DecryptSecretResult { PincodeResultStatus = PincodeResultStatus.PincodeSuccess, Secret = secretString };
        }
        catch (Exception e)
        {
            Logging.Logging.InternalLog(LogLevel.Error, "Exception occured: " + e.Message);
            return new DecryptSecretResult { PincodeResultStatus = PincodeResultStatus.UnknownException };
        }
    }

    internal async Task<PincodeUnregisterResult> DeregisterAsync()
    {
        if (IsRegistered is false)
        {
            return new PincodeUnregisterResult { PincodeResultStatus = PincodeResultStatus.NoRegistration };
        }

        if (Connectivity.NetworkAccess != NetworkAccess.Internet && Connectivity.NetworkAccess != NetworkAccess.Unknown)
        {
            return new PincodeUnregisterResult { PincodeResultStatus = PincodeResultStatus.NoConnectivity };
        }

        try
        {
            var registration = await _secureValueStorageRegistration.GetValueAsync();
            // The user id is encrypted directly, not serialized to JSON as the other requests are.
            var encryptedPayload = PinServerTransport.EncryptData(registration.UserId, _publicKey);

            var responseMessage = await Network.Network.PostAsync<RegistrationResponse>(UrlBuilder.Combine(_configuration.PinServerUrl, "api/Registration/DeleteRegistration"), encryptedPayload, 
                                                                                         _configuration.PinServerDataPower, requestHeaders: _requestHeaders);

            if (responseMessage.IsSuccess is false)
            {
                return new PincodeUnregisterResult { PincodeResultStatus = ResultStatusForResponse(responseMessage) };
            }

            // Local data is removed only after the server confirms, so a failed request keeps the
            // registration in place.
            await _secureValueStorageRegistration.DeleteAsync();
            IsRegistered = false;

            return new PincodeUnregisterResult { PincodeResultStatus = PincodeResultStatus.PincodeSuccess };
        }
        catch (Exception e)
        {
            Logging.Logging.InternalLog(LogLevel.Error, "Exception occured: " + e.Message);
            return new PincodeUnregisterResult { PincodeResultStatus = PincodeResultStatus.UnknownException };
        }
    }

    private PincodeResultStatus ResultStatusForResponse<T>(NetworkResponse<T> response)
    {
        // A status code of 0 or a TimeoutException counts as a timeout; any other failure,
        // including a 200 reply with missing data, is a server error.
        if (response.StatusCode == 0 || response.Exception?.GetType() == typeof(TimeoutException))
        {
            return PincodeResultStatus.NetworkTimeout;
        }
        return PincodeResultStatus.ServerError;
    }

    private DataContainer SerializeAndEncryptData(object data, TransportLayerKey aesKey = null)
    {
        var jsonString = JsonConvert.SerializeObject(data);
        // A null aesKey makes EncryptData create a fresh transport key; callers pass one only when
        // they must decrypt the reply.
        return PinServerTransport.EncryptData(System.Text.Encoding.UTF8.GetBytes(jsonString), _publicKey, aesKey);
    }

    private byte[] GetPinCodeHash(byte[] pincodeHash, int sessionCounter)
    {
        // BitConverter gives the counter's 4 bytes in machine byte order.
        var sessionBytes = BitConverter.GetBytes(sessionCounter);

        // The input is the counter bytes followed by the PIN hash. For example, counter 3 and a
        // 32-byte hash give 36 bytes, hashed to 32, so the same PIN yields a different HashedPin
        // for each counter value.
        var bytes = new byte[pincodeHash.Length + sessionBytes.Length];
        
        Array.Copy(sessionBytes, bytes, sessionBytes.Length);
        Array.Copy(pincodeHash, 0, bytes, sessionBytes.Length, pincodeHash.Length);

        byte[] hashedPin;

        using (System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create())
        {
            hashedPin = sha256.ComputeHash(bytes);
        }

        return hashedPin;
    }
}
