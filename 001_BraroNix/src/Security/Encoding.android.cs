using System;
using System.Security.Cryptography;

namespace BraroNix.Security
{
	/// <summary>Static class with methods to pad or unpad byte arrays.</summary>
	public static class Encoding
	{
		/// <summary>Encodes the array to fill a fixed data type.</summary>
		/// <param name="input">The byte array to encode.</param>
		/// <param name="requestedlength">The requested length of the output. The method will calculate if the maximum
		/// data length is not smaller than <see cref="input"/>.Length
		/// S optional. Should be the secretbox layer size of the datatype.</param>
		/// <returns>The padded array.</returns>
		/// <exception cref="ArgumentNullException"> if input is a null reference.</exception>
		/// <exception cref="ArgumentOutOfRangeException">input is longer
		/// then the maximum size.</exception>
		/// <remarks>The output is:
		/// <code>[4 byte with int32 length][input][fillData]</code></remarks>
		public static byte[] EncodeByteArrayWithPadding(byte[] input, int requestedlength)
		{
			//Validate arguments
			if (input == null)
			{
				throw new ArgumentNullException(nameof(input));
			}

			// The 4-byte length prefix counts against the requested size. With requestedlength 32,
			// at most 28 input bytes fit.
			requestedlength = requestedlength - 4;

			if (input.Length > requestedlength)
			{
				throw new ArgumentOutOfRangeException(nameof(input), $"Array size {input.Length} is greater then the max length of {requestedlength}, " +
								$"which is 4 bytes less than the requested length.");
			}

			// Copy the int32 for the length of the array
			var input32 = BitConverter.GetBytes(input.Length);

			// Create a masked random array
			var output = RandomNumberGenerator.GetBytes(input32.Length + requestedlength);
			// The buffer starts as random bytes, so everything past the input stays random fill.
			// For example, 5 input bytes with length 16 gives 4 prefix bytes, 5 data bytes and 7
			// random bytes.
			Array.Copy(input32, output, input32.Length);

			// Copy the data
			Array.Copy(input, 0, output, input32.Length, input.Length);

			return output;
		}

		/// <summary>Removes the encoding from a padded byte array.</summary>
		/// <param name="input">The padded array.</param>
		/// <returns>The plain array.</returns>
		/// <exception cref="ArgumentNullException"> if input is a null reference
		/// or the length of the array is longer the the max size.</exception>
		/// <exception cref="ArgumentOutOfRangeException">If the decoded length
		/// is outside the bounds of the conversion array.</exception>
		public static byte[] DecodeByteArrayWithPadding(byte[] input)
		{
			//Validate arguments
			if (input == null)
			{
				throw new ArgumentNullException(
								nameof(input),
								"Invalid data presented to the RemovePadding method.");
			}

			// The prefix is read in machine byte order, matching BitConverter.GetBytes in the
			// encoder, so both ends must share endianness. Input shorter than 4 bytes throws here.
			var originalLength = BitConverter.ToInt32(input, 0);

			//Check for invalid length
			if (originalLength < 0 || originalLength > (input.Length - 4))
			{
				throw new ArgumentOutOfRangeException(
								nameof(input),
								"Invalid data presented to the RemovePadding method.");
			}
			// Only the prefixed length is copied, so the trailing fill bytes are dropped.
			var output = new byte[originalLength];
			Array.Copy(input, 4, output, 0, originalLength);

			return output;
		}
	}
}
