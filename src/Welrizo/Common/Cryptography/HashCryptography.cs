namespace Welrizo.Common.Cryptography
{
    using System.Security.Cryptography;

    /// <summary>
    /// Provides keyed hashes
    /// </summary>
    public static class HashCryptography
    {
        /// <summary>
        /// Computes an HMAC-SHA256 of the data
        /// </summary>
        /// <param name="data">The data to hash</param>
        /// <param name="key">The HMAC key</param>
        /// <returns>A 32-byte HMAC</returns>
        public static byte[] ComputeHMACSHA256(byte[] data, byte[] key)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(data);
            }
        }
    }
}
