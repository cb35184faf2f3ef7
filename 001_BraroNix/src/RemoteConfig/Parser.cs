/*
 * Reads the string stored under a key in Firebase Remote Config and treats it as a JWT. It checks
 * the signature against the configured ECDSA public key and deserializes the token's "Value" claim
 * as JSON into T. Issuer and audience are not checked, and an expiration time is not required. Any
 * token that fails validation is logged and turned into a RemoteConfigException.
 */
using BraroNix.Logging;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.IdentityModel.Tokens;
using BraroNix.Exceptions;

namespace BraroNix.RemoteConfig
{
    public static class Parser
    {
        /// <summary>
        /// GetSignedValue
        /// 
        /// Returns a specified value from firebase remote configuration.
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="key">Key the value is stored under on Firebase</param>
        /// <returns>Validated Firebase result</returns>
        /// <exception cref="RemoteConfigException"/>
        public static async Task<T?> GetSignedValue<T>(string key) where T : class
        {
            var token = Plugin.Firebase.RemoteConfig.CrossFirebaseRemoteConfig.Current.GetString(key);

            using var ecdsa = ECDsa.Create();
            // The key bytes must be a DER SubjectPublicKeyInfo. They are read from the static
            // configuration, so Initialize must have run first.
            ecdsa.ImportSubjectPublicKeyInfo(BraroNix.BraroNixConfiguration.RemoteConfigPublicKey, out _);

            var validationParameters = new TokenValidationParameters
            {
                IssuerSigningKey = new ECDsaSecurityKey(ecdsa),
                RequireExpirationTime = false,
                ValidateAudience = false,
                ValidateIssuer = false
            };

            var handler = new JwtSecurityTokenHandler();
            // An invalid token does not throw here; it is reported through result.IsValid.
            var result = await handler.ValidateTokenAsync(token, validationParameters);

            // A valid JwtSecurityToken without a "Value" claim throws from the payload indexer
            // rather than giving a RemoteConfigException.
            if (result.IsValid)
            {
                // Deserialize back to the original type
                if (result.SecurityToken is JwtSecurityToken jwtToken)
                    return JsonSerializer.Deserialize<T>(jwtToken.Payload["Value"].ToString()!);


            }

            // Reached when validation fails, and also when the validated token is not a
            // JwtSecurityToken.
            Logging.Logging.InternalLog(LogLevel.Error, "Token is not valid");
            throw new RemoteConfigException();
        }
    }
}
