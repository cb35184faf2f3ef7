/*
 * Wraps a string's UTF-8 bytes as a RAW secret key, so text can be kept in a key store secret
 * entry.
 */
using Android.Runtime;
using System.Text;

namespace BraroNix.Security;

internal class SecretAccount : Java.Lang.Object, Javax.Crypto.ISecretKey
{
	private readonly byte[] _bytes;

	public string Algorithm => "RAW";

	public string Format => "RAW";

	public SecretAccount(string account)
	{
		_bytes = UTF8Encoding.UTF8.GetBytes(account);
	}

	public byte[] GetEncoded()
	{
		return _bytes;
	}
}
