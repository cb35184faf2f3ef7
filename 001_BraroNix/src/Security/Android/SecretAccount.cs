/*
 * Wraps an account string as a Java ISecretKey whose encoded form is its UTF-8 bytes, with RAW as
 * both algorithm and format. GetEncoded returns the same array on every call.
 */
using System.Text;
using Java.Security;
using Javax.Crypto;

namespace BraroNix.Security.Android
{
  internal class SecretAccount : Java.Lang.Object, ISecretKey
  {
    private readonly byte[] _bytes;

    public string Algorithm => "RAW";

    public string Format => "RAW";

    public SecretAccount(string account)
    {
      _bytes = System.Text.Encoding.UTF8.GetBytes(account);
    }

    public byte[] GetEncoded()
    {
      return _bytes;
    }
  }
}
