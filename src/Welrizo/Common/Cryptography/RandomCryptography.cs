namespace Welrizo.Common.Cryptography
{
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Provides random values from a cryptographic random number generator
    /// </summary>
    public static class RandomCryptography
    {
        /// <summary>
        /// Gets a random byte array
        /// </summary>
        /// <param name="length">How large to make the byte array</param>
        /// <returns>A byte array of random numbers</returns>
        public static byte[] GetRandomBytes(int length)
        {
            byte[] bytes = new byte[length];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Gets a random string made of the allowed characters
        /// </summary>
        /// <param name="allowedChars">The characters to choose from, at most 256</param>
        /// <param name="length">How large to make the string</param>
        /// <returns>A random string</returns>
        public static string GetRandomString(string allowedChars, int length)
        {
            // Bytes at or above the largest multiple of the alphabet size are skipped, so every
            // character is equally likely.
            int limit = 256 - (256 % allowedChars.Length);
            StringBuilder builder = new StringBuilder(length);
            while (builder.Length < length)
            {
                foreach (byte value in GetRandomBytes(length))
                {
                    if (value < limit && builder.Length < length)
                    {
                        builder.Append(allowedChars[value % allowedChars.Length]);
                    }
                }
            }
            return builder.ToString();
        }
    }
}
