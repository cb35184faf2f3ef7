using BraroNix.Internal;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
#if ANDROID
using Xamarin.Android.Net;
#else
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using AndroidMessageHandler = System.Net.Http.HttpClientHandler;
#endif

namespace BraroNix.Network
{
    /// <summary>
    /// Static entry point around a shared default HttpClient, handler and configuration. The
    /// defaults are assigned internally and read through InternalHelpers.
    /// </summary>
    public static class Network
    {
        private static HttpClient _defaultHttpClient;
        private static HttpMessageHandler _defaultHttpMessageHandler;
        private static NetworkConfiguration _defaultNetworkConfiguration;

        /// <summary>
        /// Every handler created here is a ObritecAndroidMessageHandler, and only
        /// AllowAutoRedirect is taken from the configuration.
        /// </summary>
        static HttpMessageHandler GetHttpMessageHandler(NetworkConfiguration networkConfiguration)
        {
#if ANDROID
            return new ObritecAndroidMessageHandler() { AllowAutoRedirect = networkConfiguration.AllowAutoRedirect };
#else
            // The pins are checked on the chain the server presents, after the platform's own checks.
            return new HttpClientHandler
            {
                AllowAutoRedirect = networkConfiguration.AllowAutoRedirect,
                ServerCertificateCustomValidationCallback = (request, certificate, chain, sslPolicyErrors) =>
                    sslPolicyErrors == SslPolicyErrors.None &&
                    PinHelper.ValidateCertificate(BraroNix.PinConfiguration.Pins, request.RequestUri?.Host, chain.ChainElements.Select(x => (X509Certificate)x.Certificate).ToList())
            };
#endif
        }

        static void UpdateDefaultNetworkConfigurationForNativeHandler(NetworkConfiguration networkConfiguration)
        {
            // Only a default handler that is an AndroidMessageHandler gets the redirect setting.
            // Any other handler keeps its own.
            if (!(DefaultHttpMessageHandler is AndroidMessageHandler androidMessageHandler))
            {
                return;
            }
            androidMessageHandler.AllowAutoRedirect = networkConfiguration.AllowAutoRedirect;
        }

        /// <summary>
        /// Returns the number of cookies marked expired. A custom handler takes precedence over the
        /// default, and a handler that is not an AndroidMessageHandler yields 0.
        /// </summary>
        static int RemoveNativeCookies(string url = null, string name = null, HttpMessageHandler customHttpMessageHandler = null)
        {
            if (!((customHttpMessageHandler ?? DefaultHttpMessageHandler) is AndroidMessageHandler androidMessageHandler))
            {
                return 0;
            }

            // With no url, every cookie is dropped at once by replacing the container, and 0 is
            // returned rather than a count.
            if (url == null)
            {
                androidMessageHandler.CookieContainer = new CookieContainer();
                return 0;

            }

            // A malformed url makes the Uri constructor throw here, outside any catch.
            var cookiePair = androidMessageHandler.CookieContainer.GetCookies(new Uri(url));
            if (cookiePair == null) return 0;

            if (name != null)
            {
                try
                {
                    // The name indexer gives null for an unknown cookie, so the resulting
                    // exception is caught and reported as not found.
                    cookiePair[name].Expired = true;
                    Logging.Logging.Log(LogLevel.Info, $"Cookie with name '{name}' was deleted.");

                    return 1;
                }
                catch
                {
                    Logging.Logging.Log(LogLevel.Info, $"Cookie with name '{name}' was not found.");

                    return 0;
                }
            }
            else
            {
                var deleted = 0;

                // Each cookie has its own try, so a failure is logged and the rest are still
                // expired. With 3 cookies and one failing, the result is 2.
                for (var i = 0; i < cookiePair.Count; i++)
                {
                    try
                    {
                        var cookie = cookiePair[i];
                        cookie.Expired = true;
                        Logging.Logging.Log(LogLevel.Info, $"Cookie with name '{cookie.Name}' was deleted.");
                        deleted += 1;
                    }
                    catch (Exception ex)
                    {
                        Logging.Logging.Log(LogLevel.Info, $"Exception removing the cookie at index {i}, with message: {ex.Message}.");
                    }
                }

                return deleted;
            }
        }

        /// <summary>
        /// url is required here, since a null url throws from the Uri constructor. A handler that
        /// is not an AndroidMessageHandler gives an empty list.
        /// </summary>
        static IList<System.Net.Cookie> GetNativeCookies(string url, string name = null, HttpMessageHandler customHttpMessageHandler = null)
        {
            var cookies = new List<Cookie>();

            if (!((customHttpMessageHandler ?? DefaultHttpMessageHandler) is AndroidMessageHandler androidMessageHandler))
            {
                return cookies;
            }

            var cookiePair = androidMessageHandler.CookieContainer.GetCookies(new Uri(url));
            if (cookiePair == null) return cookies;

            if (name != null)
            {
                try
                {
                    var namedCookie = cookiePair[name];
                    // An unknown name gives an empty list, never a list holding null.
                    return namedCookie == null ? cookies : new List<Cookie> { namedCookie };
                }
                catch
                {
                    return cookies;
                }
            }
            else
            {
                for (var i = 0; i < cookiePair.Count; i++)
                {
                    try
                    {
                        var cookie = cookiePair[i];
                        cookies.Add(cookie);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logging.Log(LogLevel.Info, $"Exception removing the cookie at index {i}, with message: {ex.Message}.");
                    }
                }

                return cookies;
            }
        }

        public static HttpClient DefaultHttpClient { get => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _defaultHttpClient, _defaultHttpClient); internal set => _defaultHttpClient = value; }
        public static HttpMessageHandler DefaultHttpMessageHandler { get => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _defaultHttpMessageHandler, _defaultHttpMessageHandler); internal set => _defaultHttpMessageHandler = value; }
        public static NetworkConfiguration DefaultNetworkConfiguration { get => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(BraroNix), _defaultNetworkConfiguration, _defaultNetworkConfiguration); internal set => _defaultNetworkConfiguration = value; }

        /// <summary>
        /// A handler supplied by the caller is used as it is, so the configuration then sets only
        /// Timeout.
        /// </summary>
        public static HttpClient CreateHttpClient(NetworkConfiguration networkConfiguration = null, HttpMessageHandler httpMessageHandler = null)
        {
            networkConfiguration = networkConfiguration ?? DefaultNetworkConfiguration;

            HttpClient httpClient = new HttpClient(httpMessageHandler ?? CreateHttpMessageHandler(networkConfiguration))
            {
                Timeout = networkConfiguration.Timeout
            };
            // TryAddWithoutValidation skips header parsing, so the user agent is added even if it
            // does not fit the strict product format.
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", SystemInfo.SystemInfo.UserAgent);
            // Every request from this client asks caches not to store or reuse responses.
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Cache-Control", "no-cache, no-store");

            return httpClient;
        }

        public static HttpMessageHandler CreateHttpMessageHandler(
            NetworkConfiguration networkConfiguration = null)
        {
            networkConfiguration = networkConfiguration ?? DefaultNetworkConfiguration;

            return GetHttpMessageHandler(networkConfiguration);
        }

        /// <summary>
        /// Applies the client timeout first, then the handler redirect setting, then the stored
        /// default.
        /// </summary>
        public static void UpdateDefaultNetworkConfiguration(NetworkConfiguration networkConfiguration)
        {
            if (networkConfiguration == null)
                throw new ArgumentNullException(nameof(networkConfiguration));

            // HttpClient rejects Timeout changes once it has sent a request. If this throws, neither
            // the handler nor the stored configuration has been changed.
            DefaultHttpClient.Timeout = networkConfiguration.Timeout;
            UpdateDefaultNetworkConfigurationForNativeHandler(networkConfiguration);
            DefaultNetworkConfiguration = networkConfiguration;
        }

        public static int RemoveCookies(string url = null, string cookieName = null,
            HttpMessageHandler customHttpMessageHandler = null)
        {
            return RemoveNativeCookies(url, cookieName, customHttpMessageHandler);
        }

        public static IList<System.Net.Cookie> GetCookies(string url, string cookieName = null,
            HttpMessageHandler customHttpMessageHandler = null)
        {
            return GetNativeCookies(url, cookieName, customHttpMessageHandler);
        }

        public static Task<NetworkResponse<T>> GetAsync<T>(string url,
                                                            string appAuthorizationUsernameAndPassword = null,
                                                            string authorizationUsernameAndPassword = null,
                                                            IDictionary<string, string> headers = null,
                                                            HttpClient customHttpClient = null,
                                                            JsonSerializerSettings jsonSerializerSettings = null)
        {
            // GET sends no body. All four verbs go through NetworkHelper.NetworkRequestAsync.
            return NetworkHelper.NetworkRequestAsync<T>(System.Net.Http.HttpMethod.Get, url, null, appAuthorizationUsernameAndPassword, authorizationUsernameAndPassword, headers, customHttpClient, jsonSerializerSettings);
        }

        public static Task<NetworkResponse<T>> PostAsync<T>(string url,
                                                                object body,
                                                                string appAuthorizationUsernameAndPassword = null,
                                                                string authorizationUsernameAndPassword = null,
                                                                IDictionary<string, string> headers = null,
                                                                HttpClient customHttpClient = null,
                                                                JsonSerializerSettings jsonSerializerSettings = null)
        {
            return NetworkHelper.NetworkRequestAsync<T>(System.Net.Http.HttpMethod.Post, url, body, appAuthorizationUsernameAndPassword, authorizationUsernameAndPassword, headers, customHttpClient, jsonSerializerSettings);
        }

        public static Task<NetworkResponse<T>> PutAsync<T>(string url,
                                                    object body,
                                                    string appAuthorizationUsernameAndPassword = null,
                                                        string authorizationUsernameAndPassword = null,
                                                        IDictionary<string, string> headers = null,
                                                        HttpClient customHttpClient = null,
                                                        JsonSerializerSettings jsonSerializerSettings = null)
        {
            return NetworkHelper.NetworkRequestAsync<T>(System.Net.Http.HttpMethod.Put, url, body, appAuthorizationUsernameAndPassword, authorizationUsernameAndPassword, headers, customHttpClient, jsonSerializerSettings);
        }

        public static Task<NetworkResponse<T>> DeleteAsync<T>(string url,
                                                            object body,
                                                            string appAuthorizationUsernameAndPassword = null,
                                                            string authorizationUsernameAndPassword = null,
                                                            IDictionary<string, string> headers = null,
                                                            HttpClient customHttpClient = null,
                                                            JsonSerializerSettings jsonSerializerSettings = null)
        {
            // DELETE carries a body here, and the deregister call sends its request this way.
            return NetworkHelper.NetworkRequestAsync<T>(System.Net.Http.HttpMethod.Delete, url, body, appAuthorizationUsernameAndPassword, authorizationUsernameAndPassword, headers, customHttpClient, jsonSerializerSettings);
        }

        /// <summary>
        ///  Test endpoint
        /// </summary>
        public static async Task<bool> IsPinningWorkingAsync()
        {
            // Uses BraroNix.InternalHttpClient rather than the default client.
            var response = await GetAsync<string>($"https://{BraroNix.SSLPinningDomain}", customHttpClient: BraroNix.InternalHttpClient);

            // A successful response reports false and any failed request reports true, so the
            // result reads as whether the request to the pinning domain was refused.
            if (response.IsSuccess)
            {
                return false;
            }
            
            return true;
        }
    }
}
