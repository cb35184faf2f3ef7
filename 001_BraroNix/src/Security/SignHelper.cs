/*
 * Computes a 64-byte SHA-512 digest with BouncyCastle for Signing. Any exception, including one
 * from null data, is logged and returns an empty array.
 */
using BraroNix.Logging;
using System.Security.Cryptography;

namespace BraroNix.Security
{
	internal static class SignHelper
	{
		internal static byte[] CalculateHash(byte[] data)
		{
			try
			{
				var digestSha512 = new Org.BouncyCastle.Crypto.Digests.Sha512Digest();
				var sha512Result = new byte[digestSha512.GetDigestSize()];
				digestSha512.BlockUpdate(data, 0, data.Length);
				digestSha512.DoFinal(sha512Result, 0);

				return sha512Result;
			}
			catch (global::System.Exception ex) { Logging.Logging.InternalLog(LogLevel.Error, $"Signing Failed: {ex}"); }
			return [];
		}
	}
}
