/*
 * Extension that XORs one byte array into another in place and returns the first array.
 */
using System;

namespace BraroNix.PinServer
{
    static class XorHelper
    {
        internal static byte[] ApplyXor(this byte[] first, byte[] second)
        {
            if (first == null)
                throw new ArgumentNullException(nameof(first));

            if (second == null)
                throw new ArgumentNullException(nameof(second));

            // second may be longer than first; bytes past first's length are ignored.
            if (first.Length > second.Length)
                throw new ArgumentException("Second array must be at least be the size as the first array");

            for (int i = 0; i < first.Length; i++)
            {
                // For example first {0x0F, 0xF0} with second {0xFF, 0xFF, 0x01} becomes {0xF0,
                // 0x0F}. The caller's array is overwritten, not copied.
                first[i] = (byte) (first[i] ^ second[i]);
            }

            return first;
        }
    }
}
