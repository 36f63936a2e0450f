namespace Welrizo.Common.Cryptography
{
    using Welrizo.Common.Extensions;
    using Welrizo.Common.Utils;
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Provides utility methods related to cryptography
    /// </summary>
    public class CryptoHelper
    {
        /// <summary>
        /// Length of each random salt or IV in the frames and password field. It matches the
        /// 16-byte AES block, so it can serve as an IV.
        /// </summary>
        private const int PasswordSaltLength = 16;
        /// <summary>
        /// Password field layout: 16 salt + 64 derived + 48 padding = 128 bytes, the minimum
        /// ValidatePasswordFromByteArray accepts.
        /// </summary>
        private const int PasswordOutputLength = 64;
        private const int PasswordPaddingLength = 48;
        private const int PasswordFieldLength = 128;
        private const string AllowedNumberChars = "0123456789";
        private const string AllowedPasswordChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        private const string AllowedTokenChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
      
        /// <summary>
        /// Gets a random number
        /// </summary>
        /// <param name="length">How large to make the password</param>
        /// <returns>A random number</returns>        
        public static string GetRandomNumber(int length)
        {
            return RandomCryptography.GetRandomString(AllowedNumberChars, length);
        }

        /// <summary>
        /// Gets a random password
        /// </summary>
        /// <param name="length">How large to make the password</param>
        /// <returns>A random password</returns>        
        public static string GetRandomPassword(int length)
        {
            return RandomCryptography.GetRandomString(AllowedPasswordChars, length);
        }

        /// <summary>
        /// Gets a random token
        /// </summary>
        /// <param name="length">How large to make the token</param>
        /// <returns>A random password</returns>        
        public static string GetRandomToken(int length)
        {
            return RandomCryptography.GetRandomString(AllowedTokenChars, length);
        }

        /// <summary>
        /// Gets a random byte array
        /// </summary>
        /// <param name="length">How large to make the byte array</param>
        /// <returns>A byte array of random numbers</returns>             
        public static byte[] GetRandomBytes(int length)
        {
            return RandomCryptography.GetRandomBytes(length);
        }

        /// <summary>
        /// Encrypts a byte array
        /// </summary>
        /// <param name="buffer">The buffer to encrypt</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key to encrypt with</param>
        /// <returns>An encrypted byte array</returns>
        public static byte[] Encrypt(byte[] buffer, byte[] initializationVector, byte[] key)
        {
            // Null or empty input gives null rather than ciphertext. Every public method in this
            // class follows that rule.
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            return AesCryptography.Encrypt(buffer, initializationVector, key);
        }

        /// <summary>
        /// Encrypts a byte array and returns as a framed byte array
        /// </summary>
        /// <param name="buffer">The buffer to encrypt</param>
        /// <param name="key">The key to encrypt with</param>
        /// <returns>An framed encrypted byte array</returns>
        public static byte[] EncryptToByteArray(byte[] buffer, byte[] key)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            // A new random IV on each call means encrypting the same data twice gives different
            // bytes.
            byte[] salt = GetRandomBytes(PasswordSaltLength);
            byte[] encryptedBuffer = Encrypt(buffer, salt, key);

            // Frame layout: 4-byte ciphertext length, then 16-byte IV, then ciphertext. For
            // example, 20 plaintext bytes give 32 ciphertext bytes and a 52-byte frame.
            // DecryptFromByteArray reads the fields in this order.
            return ByteArrayUtils.CombineBytes(
                    BitConverter.GetBytes(Convert.ToUInt32(encryptedBuffer.Length)),
                    salt,
                    encryptedBuffer);
        }

        /// <summary>
        /// Encrypts a byte array and includes an HMAC and returns as a framed byte array
        /// </summary>
        /// <param name="buffer">The buffer to encrypt</param>
        /// <param name="key">The key to encrypt with</param>
        /// <returns>An framed encrypted byte array with an HMAC</returns>
        public static byte[] EncryptToByteArrayThenMAC(byte[] buffer, byte[] key)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            // salt feeds key derivation and saltIV is the AES IV. Both are new on every call.
            byte[] salt = GetRandomBytes(PasswordSaltLength);
            byte[] saltIV = GetRandomBytes(PasswordSaltLength);

            byte[] encryptKey, hmacKey;
            // Twice the key length is derived and split in half: the first half is the AES key and
            // the second the HMAC key, so they share no bytes. A 32-byte key gives 64 bytes, 32
            // each. key.Length must therefore be a valid AES key size.
            ByteArrayUtils.TrySplitBytes(HKDF.GetDerivedBytes(salt, key, new byte[] { }, key.Length * 2), key.Length, out encryptKey, out hmacKey);

            byte[] encryptedBuffer = Encrypt(buffer, saltIV, encryptKey);

            // Fields before the MAC: 4-byte length, 16-byte salt, 16-byte IV, then the ciphertext.
            byte[] payload = ByteArrayUtils.CombineBytes(
                            BitConverter.GetBytes(Convert.ToUInt32(encryptedBuffer.Length)),
                            salt,
                            saltIV,
                            encryptedBuffer);

            // The MAC covers every field, including the length and both salts, so a change to any
            // of them fails validation.
            byte[] hmac = HashCryptography.ComputeHMACSHA256(payload, hmacKey);

            // The tag goes last, and the decoder treats every byte after the ciphertext as the
            // tag.
            return ByteArrayUtils.CombineBytes(payload, hmac);
        }

        /// <summary>
        /// Encrypts an UTF8 string and returns as a framed byte array
        /// </summary>
        /// <param name="buffer">The buffer to encrypt</param>
        /// <param name="key">The key to encrypt with</param>
        /// <returns>An framed encrypted byte array</returns>
        public static byte[] EncryptToByteArrayAsUTF8(string buffer, byte[] key)
        {
            // The empty check runs before encoding, so "" gives null.
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            return EncryptToByteArray(Encoding.UTF8.GetBytes(buffer), key);
        }

        /// <summary>
        /// Encrypts an UTF8 string and includes an HMAC and returns as a framed byte array
        /// </summary>
        /// <param name="buffer">The buffer to encrypt</param>
        /// <param name="key">The key to encrypt with</param>
        /// <returns>An framed encrypted byte array with an HMAC</returns>
        public static byte[] EncryptToByteArrayThenMACAsUTF8(string buffer, byte[] key)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            return EncryptToByteArrayThenMAC(Encoding.UTF8.GetBytes(buffer), key);
        }

        /// <summary>
        /// Decrypts a byte array
        /// </summary>
        /// <param name="buffer">The buffer to decrypt</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key to decrypt with</param>
        /// <returns>A decrypted byte array</returns>
        public static byte[] Decrypt(byte[] buffer, byte[] initializationVector, byte[] key)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            return AesCryptography.Decrypt(buffer, initializationVector, key);
        }

        /// <summary>
        /// Decrypts a byte array framed using EncryptToByteArray
        /// </summary>
        /// <param name="buffer">The buffer to decrypt</param>
        /// <param name="key">The key to decrypt with</param>
        /// <returns>A decrypted byte array</returns>
        public static byte[] DecryptFromByteArray(byte[] buffer, byte[] key)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream(buffer))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // BinaryReader reads little-endian, which matches what BitConverter wrote on
                    // little-endian machines.
                    uint encryptedBufferLength = reader.ReadUInt32();
                    byte[] salt = reader.ReadBytes(PasswordSaltLength);
                    // ReadBytes returns fewer bytes at the end of the stream instead of throwing,
                    // so a truncated frame reaches AES with a short buffer.
                    return Decrypt(reader.ReadBytes((int)encryptedBufferLength), salt, key);
                }
            }
        }

        /// <summary>
        /// Decrypts a byte array framed using EncryptToByteArrayThenMAC
        /// </summary>
        /// <param name="buffer">The buffer to decrypt</param>
        /// <param name="key">The key to decrypt with</param>
        /// <returns>A decrypted byte array</returns>
        public static byte[] DecryptFromByteArrayValidateMAC(byte[] buffer, byte[] key)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream(buffer))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    uint encryptedBufferLength = reader.ReadUInt32();
                    byte[] salt = reader.ReadBytes(PasswordSaltLength);
                    byte[] saltIV = reader.ReadBytes(PasswordSaltLength);
                    byte[] encryptedBuffer = reader.ReadBytes((int)encryptedBufferLength);
                    // Whatever follows the ciphertext is taken as the tag.
                    byte[] hmac = reader.ReadBytes((int)(stream.Length - stream.Position));

                    byte[] encryptKey, hmacKey;
                    // This must match the derivation in EncryptToByteArrayThenMAC exactly, or the
                    // split keys differ and every frame fails.
                    ByteArrayUtils.TrySplitBytes(HKDF.GetDerivedBytes(salt, key, new byte[] { }, key.Length * 2), key.Length, out encryptKey, out hmacKey);

                    // The length field is rebuilt from the ciphertext bytes actually read.
                    byte[] hmacPayload = ByteArrayUtils.CombineBytes(
                                    BitConverter.GetBytes(Convert.ToUInt32(encryptedBuffer.Length)),
                                    salt,
                                    saltIV,
                                    encryptedBuffer);

                    // The MAC is checked before any decryption, so altered data throws
                    // CryptographicException without being decrypted.
                    if (!ByteArrayUtils.BytesEqual(hmac, HashCryptography.ComputeHMACSHA256(hmacPayload, hmacKey)))
                    {
                        throw new CryptographicException("Invalid HMAC");
                    }

                    return Decrypt(encryptedBuffer, saltIV, encryptKey);
                }
            }
        }

        /// <summary>
        /// Decrypts a byte array framed using EncryptToByteArrayAsUTF8
        /// </summary>
        /// <param name="buffer">The buffer to decrypt</param>
        /// <param name="key">The key to decrypt with</param>
        /// <returns>A decrypted string</returns>
        public static string DecryptFromByteArrayAsUTF8(byte[] buffer, byte[] key)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            return Encoding.UTF8.GetString(DecryptFromByteArray(buffer, key));
        }

        /// <summary>
        /// Decrypts a byte array framed using EncryptToByteArrayThenMACAsUTF8
        /// </summary>
        /// <param name="buffer">The buffer to decrypt</param>
        /// <param name="key">The key to decrypt with</param>
        /// <returns>A decrypted string</returns>
        public static string DecryptFromByteArrayValidateMACAsUTF8(byte[] buffer, byte[] key)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }

            return Encoding.UTF8.GetString(DecryptFromByteArrayValidateMAC(buffer, key));
        }

        /// <summary>
        /// Gets a password in byte array form using PBKDF2 + SHA-512
        /// </summary>
        /// <param name="password">The password to hash</param>
        /// <param name="rounds">The number of time to pass through the key derivation function</param>
        /// <returns>A hashed password in byte array form</returns>
        public static byte[] EncodePasswordToByteArray(string password, int rounds)
        {
            // A new salt for each hash means equal passwords are stored as different bytes.
            byte[] salt = GetRandomBytes(PasswordSaltLength);
            // The padding is random and never validated. It only fills the field out to 128 bytes.
            byte[] padding = GetRandomBytes(PasswordPaddingLength);
            byte[] output = DeriveBytesCryptography.GeBytesSHA512(password, salt, rounds, PasswordOutputLength);

            // Layout: salt at bytes 0-15, derived output at 16-79, padding at 80-127.
            return ByteArrayUtils.CombineBytes(salt, output, padding);
        }

        /// <summary>
        /// Validates a password against a password hashed using EncodePasswordToByteArray
        /// </summary>
        /// <param name="passwordField">The password hash</param>
        /// <param name="password">The password to validate</param>
        /// <param name="rounds">The number of time to pass through the key derivation function</param>
        /// <returns>True if the passwords match, false otherwise</returns>
        public static bool ValidatePasswordFromByteArray(byte[] passwordField, string password, int rounds)
        {
            // Shorter fields are rejected before the copies below, which read the first 80 bytes.
            // A null field throws.
            if (passwordField.Length < PasswordFieldLength)
            {
                return false;
            }

            byte[] salt = new byte[PasswordSaltLength];
            byte[] output = new byte[PasswordOutputLength];
            // These offsets mirror EncodePasswordToByteArray, and rounds must equal the value used
            // when encoding.
            Buffer.BlockCopy(passwordField, 0, salt, 0, PasswordSaltLength);
            Buffer.BlockCopy(passwordField, PasswordSaltLength, output, 0, PasswordOutputLength);

            // Only the 64 derived bytes are compared, and the padding is ignored.
            if (output.SequenceEqual(DeriveBytesCryptography.GeBytesSHA512(password, salt, rounds, PasswordOutputLength)))
            {
                return true;
            }

            return false;
        }        
    }
}
