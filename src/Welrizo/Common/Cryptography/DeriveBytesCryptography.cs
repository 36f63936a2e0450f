namespace Welrizo.Common.Cryptography
{
    using System.Security.Cryptography;

    /// <summary>
    /// Provides password-based key derivation
    /// </summary>
    public static class DeriveBytesCryptography
    {
        /// <summary>
        /// Derives bytes from a password using PBKDF2 with HMAC-SHA512
        /// </summary>
        /// <param name="password">The password</param>
        /// <param name="salt">The salt</param>
        /// <param name="rounds">The number of iterations</param>
        /// <param name="length">How many bytes to derive</param>
        /// <returns>The derived bytes</returns>
        public static byte[] GeBytesSHA512(string password, byte[] salt, int rounds, int length)
        {
            using (Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt, rounds, HashAlgorithmName.SHA512))
            {
                return deriveBytes.GetBytes(length);
            }
        }
    }
}
