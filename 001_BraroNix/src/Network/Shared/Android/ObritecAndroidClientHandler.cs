/*
 * Plugs certificate pinning into Android HTTP requests by overriding the verifier hook. Each call
 * returns a new CertificatePinningHostnameVerifier.
 */
using Android.Content;
using Android.Net;
using Android.Runtime;
using BraroNix.Network.Shared.Android;
using Java.Net;
using Java.Security.Cert;
using Javax.Net.Ssl;
using Xamarin.Android.Net;

namespace BraroNix.Network.Shared.Android
{
  public class ObritecAndroidClientHandler : AndroidClientHandler
  {
    protected override IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection)
    {
      return new CertificatePinningHostnameVerifier();
    }
  }
}
