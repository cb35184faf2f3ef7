#if __ANDROID__
using Javax.Net.Ssl;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using X509CertificateAndroid = Javax.Security.Cert.X509Certificate;

namespace BraroNix.Network;

/// <summary>
/// Android Message handler that provides certificate pinning
/// </summary>
public class ObritecAndroidMessageHandler : global::Xamarin.Android.Net.AndroidMessageHandler
{
    protected override IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection)
    {
        return new CertificatePinningHostnameVerifier();
    }
}

/// <summary>
/// Android Certificate pining verify class that performs certificate pinning
/// </summary>
class CertificatePinningHostnameVerifier : Java.Lang.Object, IHostnameVerifier
{
    public bool Verify(string? hostname, ISSLSession? session)
    {
        if (HttpsURLConnection.DefaultHostnameVerifier?.Verify(hostname, session) != true)
        {
            return false;
        }
        var certificates = ExtractCertificates(session);
        return PinHelper.ValidateCertificate(BraroNix.PinConfiguration.Pins, hostname, certificates);
    }

    private static List<X509Certificate> ExtractCertificates(ISSLSession? session)
    {
        var certificates = new List<X509Certificate>();

        var peerCertificates = session?.GetPeerCertificateChain();
        if (peerCertificates is null)
        {
            return certificates;
        }

        foreach (var certificate in peerCertificates)
        {
            certificates.Add(new X509Certificate(certificate!.GetEncoded()!));
        }
        return certificates;
    }
}
#endif
