/*
 * Sends HTTP requests for the library, turns each reply into a NetworkResponse<T>, and reads
 * subject names from X509 certificates. NetworkRequestAsync builds the request and calls
 * AddHeaders to attach Basic credentials, custom headers and a JSON Accept header. It sends the
 * request and hands the reply to ParseResponseMessageAsync, which reads the body, checks it for
 * known JSON error shapes and deserializes only successful replies. Exceptions are stored on the
 * response rather than thrown, and SSL-looking failures are flagged and checked against the active
 * pins. Every request ends in LogRequest, whose output is controlled by the logging flags on
 * BraroNix.BraroNixConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using BraroNix.Extensions;
using BraroNix.Logging;
using Newtonsoft.Json;

namespace BraroNix.Network
{
    internal static class NetworkHelper
    {        
        /// <summary>
        /// Read on each access, so changes to the global configuration apply to the next request
        /// and the next log call.
        /// </summary>
        private static Configuration.BraroNixConfiguration BraroNixConfiguration => BraroNix.BraroNixConfiguration;

        /// <summary>
        /// Errors inside the try block are stored on the returned response instead of being thrown.
        /// A non-2xx status is not an exception here and simply leaves IsSuccess false.
        /// </summary>
        internal static async Task<NetworkResponse<T>> NetworkRequestAsync<T>(HttpMethod httpMethod, string url, 
            object body, 
            string appAuthorizationUsernameAndPassword = null, string authorizationUsernameAndPassword = null,  
            IDictionary<string, string> headers = null, HttpClient customHttpClient = null, JsonSerializerSettings jsonSerializerSettings = null)
        {
            NetworkResponse<T> networkResponse = null;
            // A caller-supplied client replaces the shared default, so that client's own settings
            // and handlers apply instead.
            var httpClient = customHttpClient ?? Network.DefaultHttpClient;
            string requestBody = string.Empty;
            string responseBody = string.Empty;
            HttpRequestHeaders requestHeaders = null;
            HttpResponseHeaders responseHeaders = null;

            try
            {
                var httpRequestMessage = new HttpRequestMessage(httpMethod, url);
                NetworkHelper.AddHeaders(httpRequestMessage, appAuthorizationUsernameAndPassword, authorizationUsernameAndPassword, headers);
                // Only POST, PUT and DELETE get a body; for other methods the body argument is
                // ignored and requestBody stays empty, so no request content is logged.
                if (httpMethod == HttpMethod.Post ||
                    httpMethod == HttpMethod.Put ||
                    httpMethod == HttpMethod.Delete)
                {
                    // A string body is sent as given, with StringContent's default text/plain
                    // UTF-8 content type, so a caller can pass pre-serialized JSON or non-JSON
                    // text.
                    if (body?.GetType() == typeof(string))
                    {
                        httpRequestMessage.Content = new StringContent((string)body);
                        requestBody = (string)body;
                    }
                    else
                    {
                        // Any other object is serialized with Newtonsoft defaults, because
                        // jsonSerializerSettings is only used for the response; a null body still
                        // sends empty application/json content.
                        string jsonBody = body != null ? JsonConvert.SerializeObject(body) : string.Empty;
                        httpRequestMessage.Content = new StringContent(jsonBody, Encoding.UTF8, "application/json");
                        requestBody = jsonBody;
                    }
                }
                // Headers are captured only after the send returns, so if SendAsync throws they
                // stay null and LogRequest skips header output.
                var httpResponseMessage = await httpClient.SendAsync(httpRequestMessage);
                requestHeaders = httpRequestMessage.Headers;
                responseHeaders = httpResponseMessage.Headers;
                // Parsing catches its own errors, so networkResponse is normally assigned here
                // even when the body is malformed.
                networkResponse = await NetworkHelper.ParseResponseMessageAsync<T>(httpResponseMessage, jsonSerializerSettings);
                // The raw body is kept only when response-detail logging is on; otherwise
                // responseBody stays empty and nothing is logged for it.
                if (BraroNixConfiguration.LogHttpResponseDetails)
                {
                    responseBody = networkResponse.RawResult;
                }
                httpRequestMessage = null;
            }
            catch (Exception ex)
            {
                // networkResponse is still null when the failure happened before or during the
                // send, so a fresh response is created and its StatusCode stays 0.
                networkResponse = networkResponse ?? new NetworkResponse<T>();
                networkResponse.Exception = ex;
                // SSL failure is inferred from four signals: an inner message containing
                // "TrustFailure", an exception type or stack trace naming
                // SSLPeerUnverifiedException, or an inner AuthenticationException.
                networkResponse.IsSSLFailure = ex?.InnerException?.Message?.Contains("TrustFailure") == true ||
                    ex?.GetType()?.Name == "SSLPeerUnverifiedException" ||
                    ex?.InnerException is System.Security.Authentication.AuthenticationException ||
                    (ex != null && ex.StackTrace != null && ex.StackTrace.Contains("SSLPeerUnverifiedException"));

                // Only for SSL failures, asks PinHelper whether the pins in BraroNix.ActivePins
                // for this URL have expired, so an expired pin set can be told apart from other
                // certificate failures.
                if (networkResponse.IsSSLFailure)
                {
                    networkResponse.IsSSLFailureBecauseOfExpiredPins = PinHelper.PinsAreExpired(BraroNix.ActivePins, url);
                }
            }
            // Logging runs after the try/catch, so it covers both the success path and the failure
            // path.
            LogRequest<T>(httpMethod, url, networkResponse, requestHeaders, responseHeaders, requestBody, responseBody);
            return networkResponse;
        }

        /// <summary>
        /// Returns the DNS name from the subject, where false selects the subject rather than the
        /// issuer; throws ArgumentNullException for a null certificate.
        /// </summary>
        internal static string GetSubjectName(this X509Certificate cert)
        {
            if (cert == null)
            {
                throw new ArgumentNullException(nameof(cert));
            }

            // Wrapping the certificate in X509Certificate2 gives access to GetNameInfo; the
            // wrapper is disposed once the name is read.
            using (X509Certificate2 cert2 = new X509Certificate2(cert))
            {
                return cert2.GetNameInfo(X509NameType.DnsName, false);
            }
        }

        /// <summary>
        /// Returns the DNS names from the first Subject Alternative Name extension found, or an
        /// empty list when the certificate has none.
        /// </summary>
        internal static IEnumerable<string> GetSubjectAlternativeNames(this X509Certificate cert)
        {
            if (cert == null)
            {
                throw new ArgumentNullException(nameof(cert));
            }

            using (X509Certificate2 cert2 = new X509Certificate2(cert))
            {
                // Extensions without a friendly name are skipped, since the match below is by
                // friendly name only.
                foreach (var X509Extension in cert2.Extensions.Where(x => x.Oid?.FriendlyName != null))
                {             
                    AsnEncodedData asnEncodedData = new AsnEncodedData(X509Extension.Oid, X509Extension.RawData);

                    // The extension is matched under two friendly names, each with its own
                    // formatted layout, and each branch splits on the separators of that layout.
                    if(string.Equals(X509Extension.Oid.FriendlyName, "Subject Alternative Name", StringComparison.InvariantCulture))
                    {
                        // Example: "DNS Name=a.example, DNS Name=b.example" splits into "",
                        // "a.example", "", "b.example", and RemoveEmptyEntries leaves the two host
                        // names.
                        return asnEncodedData.Format(false).Split(new[] { ", ", "DNS Name=" }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    else if (string.Equals(X509Extension.Oid.FriendlyName, "X509v3 Subject Alternative Name", StringComparison.InvariantCulture))
                    {
                        return asnEncodedData.Format(false).Split(new[] { ", ", "DNS:" }, StringSplitOptions.RemoveEmptyEntries);
                    }                    
                }

                return new List<string>();
            }
        }

        /// <summary>
        /// Adds headers in a fixed order: AppAuthorization, Authorization, the caller's headers,
        /// then Accept. TryAddWithoutValidation skips header-format checks, so nonstandard values
        /// are added as given.
        /// </summary>
        private static void AddHeaders(HttpRequestMessage request, string appAuthorizationUsernameAndPassword, string authorizationUsernameAndPassword, IDictionary<string, string> headers)
        {
            if (!string.IsNullOrEmpty(appAuthorizationUsernameAndPassword))
            {
                // The whole argument is Base64-encoded as UTF-8, so it must already be in
                // "user:password" form; for example "u:p" becomes "Basic dTpw".
                var appAuthorizationBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(appAuthorizationUsernameAndPassword));
                var appAuthorizationHeaderValue = $"Basic {appAuthorizationBase64}";
                request.Headers.TryAddWithoutValidation("AppAuthorization", appAuthorizationHeaderValue);
            }

            if (!string.IsNullOrEmpty(authorizationUsernameAndPassword))
            {
                var authorizationBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(authorizationUsernameAndPassword));
                var authorizationHeaderValue = $"Basic {authorizationBase64}";
                request.Headers.TryAddWithoutValidation("Authorization", authorizationHeaderValue);
            }

            // A null headers dictionary is treated as empty.
            foreach (var headerKeyValue in headers ?? new Dictionary<string, string>() ) 
            {
                request.Headers.TryAddWithoutValidation(headerKeyValue.Key, headerKeyValue.Value);
            }

            // Accept: application/json is added to every request, alongside any Accept value the
            // caller passed in headers.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Fills the response in order: raw body, status code, error-shape detection, then
        /// deserialization only when no error message was found and the status is 2xx.
        /// </summary>
        private static async Task<NetworkResponse<T>> ParseResponseMessageAsync<T>(HttpResponseMessage httpResponseMessage, JsonSerializerSettings jsonSerializerSettings = null)
        {
            NetworkResponse<T> networkResponse = new NetworkResponse<T>();

            // A null message yields a default response with IsSuccess false, StatusCode 0 and no
            // body.
            if (httpResponseMessage == null)
            {
                return networkResponse;
            }
            try
            {
                networkResponse.RawResult = httpResponseMessage.Content != null ? await httpResponseMessage.Content.ReadAsStringAsync() : string.Empty;
                networkResponse.StatusCode = (int)httpResponseMessage?.StatusCode;
                var contentType = httpResponseMessage.Content.Headers.ContentType?.MediaType;

                // Runs before the success check because it may set ErrorMessage or overwrite
                // StatusCode, and either one turns a 2xx reply into a failure below.
                ParseDatapowerErrorMessageIfDetected<T>(networkResponse, contentType);

                // Example: a 200 reply with body {"message":"Message not found"} gets an
                // ErrorMessage, so it is not a success and Result stays default.
                if ((string.IsNullOrEmpty(networkResponse.ErrorMessage)) && (networkResponse.StatusCode >= 200 && networkResponse.StatusCode <= 299))
                {
                    // IsSuccess is set before deserializing, so if deserialization throws, the
                    // catch below records the exception while IsSuccess stays true.
                    networkResponse.IsSuccess = true;
                    // Handle string responses
                    if (typeof(T) == typeof(string))
                    {
                        // For T of string the raw body is returned unchanged, without JSON
                        // parsing, so text arrives exactly as sent.
                        networkResponse.Result = (T)Convert.ChangeType(networkResponse.RawResult, typeof(T));
                    }
                    else
                    {
                        // Caller settings are used when given; otherwise Newtonsoft defaults
                        // apply.
                        networkResponse.Result = jsonSerializerSettings != null ? JsonConvert.DeserializeObject<T>(networkResponse.RawResult, jsonSerializerSettings) : JsonConvert.DeserializeObject<T>(networkResponse.RawResult);
                    }
                }
            }
            catch (Exception ex)
            {
                // Read, parse and deserialization failures are stored rather than rethrown, so
                // NetworkRequestAsync's own catch never sees them.
                networkResponse.Exception = ex;
            }
            return networkResponse;
        }

        /// <summary>
        /// Checks for JSON error bodies even on 2xx replies. The body must be a flat object whose
        /// values convert to strings and must contain "message". It must also match one of four
        /// shapes by key count and keys; any other body is left alone.
        /// </summary>
        private static void ParseDatapowerErrorMessageIfDetected<T>(NetworkResponse<T> networkResponse, string contentType)
        {
            try
            {
                // Deserializing into a string dictionary throws for non-JSON text, arrays and
                // nested objects, which sends control to the catch.
                IDictionary<string, string> result = JsonConvert.DeserializeObject<IDictionary<string, string>>(networkResponse.RawResult);
                if (result != null)
                {
                    if (result.TryGetValue("message", out var message))
                    {
                        // {"message":"Message not found"}
                        if (result.Count == 1)
                        {
                            networkResponse.IsSuccess = false;
                            networkResponse.ErrorMessage = message;                        
                        }
                        // {"message":"Decoding of JSON Web Token [] exception; invalid EC envelope","code":"1"}
                        else if (result.Count == 2 && result.TryGetValue("code", out var code))
                        {
                            // Example: a 500 reply with code "1" ends with StatusCode 1, while a
                            // 200 reply keeps 200 because the code is applied only when the status
                            // is not 200.
                            networkResponse.IsSuccess = false;
                            networkResponse.ErrorMessage = message;
                            if (networkResponse.StatusCode != 200 && Int32.TryParse(code, out var statusCode))
                            {
                                networkResponse.StatusCode = statusCode;
                            }
                        }
                        // {"message":"MQConnection Certificate Expiration is less 30 days", "faultCode":"Server.Data", "faultString":"Datapower CertMonitor error"}
                        else if (result.Count == 3 && result.TryGetValue("faultCode", out var faultCode) && result.TryGetValue("faultString", out var faultString))
                        {
                            // faultCode and faultString are only checked for presence; the error
                            // message comes from "message" alone.
                            networkResponse.IsSuccess = false;
                            networkResponse.ErrorMessage = message;
                        }
                        // {"message": "Could not read JSON: ...", "exceptionMessage": "..."}
                        else if (result.Count == 2 && result.TryGetValue("exceptionMessage", out var exceptionMessage))
                        {
                            // Joins both fields, so message "a" and exceptionMessage "b" give "a -
                            // b".
                            networkResponse.IsSuccess = false;
                            networkResponse.ErrorMessage = $"{message} - {exceptionMessage}";
                        }
                    }
                }
            }
            catch
            {
                // If we fail to parse the message
                if (contentType == "text/html" && networkResponse.RawResult.Contains("<title>404"))
                {
                    // An HTML page whose title starts with 404 is reported as 404 whatever status
                    // the server sent; other unparseable bodies leave the response untouched.
                    networkResponse.StatusCode = 404;
                }
            }
        }

        /// <summary>
        /// Writes one summary line for every request, then optional sections for request headers,
        /// request body, response headers and response body, each gated by its own configuration
        /// flag.
        /// </summary>
        private static void LogRequest<T>(HttpMethod httpMethod, string url, NetworkResponse<T> networkResponse, HttpRequestHeaders requestHeaders, HttpResponseHeaders responseHeaders, 
            string requestBody, string responseBody)
        {
            Logging.Logging.InternalLog(LogLevel.Info, $"Network Request ({httpMethod}). URL: '{url}'. IsSuccess: {networkResponse.IsSuccess}, Status: {networkResponse.StatusCode}");

            if (BraroNixConfiguration.LogHttpRequestHeaders && requestHeaders != null)
            {
                Logging.Logging.InternalLog(LogLevel.Info, $"Request Headers:");
                foreach (var header in requestHeaders)
                {
                    // Authorization and AppAuthorization values are replaced by *** so the Basic
                    // credentials are not written to the log; multi-value headers are joined with
                    // commas.
                    var headerValue = IsSensitiveHeader(header.Key) ? "***" : string.Join(", ", header.Value);
                    Logging.Logging.InternalLog(LogLevel.Info, $"{header.Key}: {headerValue}");
                }
            }            

            if (BraroNixConfiguration.LogHttpRequestDetails && !string.IsNullOrEmpty(requestBody))
            {
                Logging.Logging.InternalLog(LogLevel.Info, $"Request Content:\n {requestBody.ToReadableJson()}");                
            }

            // Response headers are logged without masking.
            if (BraroNixConfiguration.LogHttpResponseHeaders && responseHeaders != null)
            {
                Logging.Logging.InternalLog(LogLevel.Info, $"Response Headers:");
                foreach (var header in responseHeaders)
                {
                    Logging.Logging.InternalLog(LogLevel.Info, $"{header.Key}: {string.Join(", ", header.Value)}");
                }
            }            

            // responseBody is filled only when this same flag was on when the response was
            // captured, and it is passed through ToReadableJson before logging.
            if (BraroNixConfiguration.LogHttpResponseDetails && !string.IsNullOrEmpty(responseBody))
            {
                Logging.Logging.InternalLog(LogLevel.Info, $"Response Content:\n {responseBody.ToReadableJson()}");
            }
        }

        /// <summary>
        /// Case-insensitive match on the two credential headers that AddHeaders sets.
        /// </summary>
        private static bool IsSensitiveHeader(string headerName)
        {
            return string.Equals(headerName, "Authorization", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(headerName, "AppAuthorization", StringComparison.OrdinalIgnoreCase);
        }
    }
}
