namespace Welrizo.Common.Cryptography
{
    using System;
    using Welrizo.Common.Utils;

    /// <summary>
    /// HMAC-based key derivation (RFC 5869) with HMAC-SHA256
    /// </summary>
    public static class HKDF
    {
        /// <summary>
        /// Derives key material from an input key
        /// </summary>
        /// <param name="salt">The salt; empty means a salt of zeros</param>
        /// <param name="inputKey">The input key material</param>
        /// <param name="info">Context information</param>
        /// <param name="length">How many bytes to derive, at most 255 * 32</param>
        /// <returns>The derived bytes</returns>
        public static byte[] GetDerivedBytes(byte[] salt, byte[] inputKey, byte[] info, int length)
        {
            // Extract: an empty salt is the same as a salt of 32 zero bytes, as HMAC pads the key.
            byte[] pseudoRandomKey = HashCryptography.ComputeHMACSHA256(inputKey, salt);

            // Expand: T(n) = HMAC(PRK, T(n-1) | info | n), concatenated and cut to length.
            byte[] output = new byte[length];
            byte[] block = new byte[0];
            for (int offset = 0, counter = 1; offset < length; offset += block.Length, counter++)
            {
                block = HashCryptography.ComputeHMACSHA256(ByteArrayUtils.CombineBytes(block, info, new byte[] { checked((byte)counter) }), pseudoRandomKey);
                Buffer.BlockCopy(block, 0, output, offset, Math.Min(block.Length, length - offset));
            }
            return output;
        }
    }
}
