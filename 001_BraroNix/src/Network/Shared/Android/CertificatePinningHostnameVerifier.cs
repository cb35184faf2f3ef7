/*
 * Decides whether an Android TLS connection may go ahead. Verify turns the session's peer
 * certificate chain into .NET X509Certificate objects and passes them to PinHelper along with the
 * hostname and PinConfiguration.Pins. PinHelper's verdict is returned unchanged.
 */
using System;
using System.Collections.Generic;
using Java.Security.Cert;
using Javax.Net.Ssl;
using BraroNix;
using BraroNix.Logging;
using Xamarin.Android.Net;

namespace BraroNix.Network.Shared.Android
{
  internal class CertificatePinningHostnameVerifier : Java.Lang.Object, IHostnameVerifier
  {
    public bool Verify(string hostname, ISSLSession session)
    {
      var certificateChain = ExtractCertificates(session);
      return PinHelper.ValidateCertificate(PinConfiguration.Pins, hostname, certificateChain);
    }

    private static List<System.Security.Cryptography.X509Certificates.X509Certificate> ExtractCertificates(ISSLSession session)
    {
      List<System.Security.Cryptography.X509Certificates.X509Certificate> certificates =
        new List<System.Security.Cryptography.X509Certificates.X509Certificate>();

      var peerCertificateChain = session.GetPeerCertificateChain();
      // A session with no peer chain gives an empty list, which leaves the decision to PinHelper
      // instead of throwing here.
      if (peerCertificateChain == null)
      {
        return certificates;
      }

      foreach (Javax.Security.Cert.X509Certificate certificate in peerCertificateChain)
      {
        certificates.Add(
          new System.Security.Cryptography.X509Certificates.X509Certificate(certificate.GetEncoded()));
      }

      return certificates;
    }
  }
}
