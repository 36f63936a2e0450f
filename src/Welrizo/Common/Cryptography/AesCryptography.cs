namespace Welrizo.Common.Cryptography
{
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// Provides encryption and decryption using AES
    /// </summary>
    public static class AesCryptography
    {
        /// <summary>
        /// Represents the expected length of the initialization vector used during encryption/decryption
        /// </summary>
        /// <remarks>The AES IV Length value has been deliberately kept 'non-private'</remarks>
        public const int AesIVLength = 16;

        /// <summary>
        /// Lets one private method serve both directions.
        /// </summary>
        private enum TransformType
        {
            Encrypt,
            Decrypt
        }

        /// <summary>
        /// Runs the whole buffer through one AES transform. The key must be 16, 24 or 32 bytes and
        /// the IV 16 bytes, or the setters throw CryptographicException.
        /// </summary>
        private static byte[] Transform(byte[] buffer, byte[] initializationVector, byte[] key, CipherMode mode, PaddingMode padding, TransformType transform)
        {
            byte[] output = null;

            ICryptoTransform cryptoTransform = null;

            using (AesManaged managedAes = new AesManaged())
            {
                managedAes.Key = key;
                managedAes.IV = initializationVector;
                managedAes.Mode = mode;
                managedAes.Padding = padding;

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    switch (transform)
                    {
                        // Only these two members exist, so cryptoTransform is always set before
                        // use.
                        case TransformType.Encrypt:
                            cryptoTransform = managedAes.CreateEncryptor();
                            break;

                        case TransformType.Decrypt:
                            cryptoTransform = managedAes.CreateDecryptor();
                            break;
                    }

                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(buffer, 0, buffer.Length);
                        // This writes the final, padded block, so output read before it would lack
                        // that block. With PKCS7, 20 bytes encrypt to 32 and 16 bytes also encrypt
                        // to 32. On decrypt, a wrong key or damaged data usually throws here.
                        cryptoStream.FlushFinalBlock();
                        // Read only after the final block has been written.
                        output = memoryStream.ToArray();
                        // Clears key material held by this instance.
                        managedAes.Clear();
                    }
                }
            }

            return output;
        }

        private static void Transform(Stream input, Stream output, byte[] initializationVector, byte[] key, CipherMode mode, PaddingMode padding, TransformType transform)
        {
            ICryptoTransform cryptoTransform = null;

            using (AesManaged managedAes = new AesManaged())
            {
                managedAes.Key = key;
                managedAes.IV = initializationVector;
                managedAes.Mode = mode;
                managedAes.Padding = padding;

                switch (transform)
                {
                    case TransformType.Encrypt:
                        cryptoTransform = managedAes.CreateEncryptor();
                        break;

                    case TransformType.Decrypt:
                        cryptoTransform = managedAes.CreateDecryptor();
                        break;
                }

                // Disposing the CryptoStream also closes the caller's output stream. Callers must
                // not expect to use output after this returns.
                using (CryptoStream cryptoStream = new CryptoStream(output, cryptoTransform, CryptoStreamMode.Write))
                {
                    // Copies from input's current position to its end. Input is neither rewound
                    // nor closed.
                    input.CopyTo(cryptoStream);
                    cryptoStream.FlushFinalBlock();
                    managedAes.Clear();
                }
            }
        }

        /// <summary>
        /// Encrypts a byte array using AES
        /// </summary>
        /// <param name="buffer">The byte array to be encrypted</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key with which to encrypt the data</param>
        /// <param name="mode">The mode to use with encrypting the data</param>
        /// <param name="padding">The padding method to use with encrypting the data</param>
        /// <returns>An encrypted byte array</returns>
        public static byte[] Encrypt(byte[] buffer, byte[] initializationVector, byte[] key, CipherMode mode, PaddingMode padding)
        {
            // With PaddingMode.None, the buffer length must be a multiple of 16 bytes.
            return Transform(buffer, initializationVector, key, mode, padding, TransformType.Encrypt);
        }

        /// <summary>
        /// Encrypts a byte array using AES
        /// </summary>
        /// <param name="buffer">The byte array to be encrypted</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key with which to encrypt the data</param>        
        /// <returns>An encrypted byte array</returns>
        public static byte[] Encrypt(byte[] buffer, byte[] initializationVector, byte[] key)
        {
            // The default overloads use CBC with PKCS7, matching the Decrypt defaults, so data
            // from one round-trips through the other.
            return Transform(buffer, initializationVector, key, CipherMode.CBC, PaddingMode.PKCS7, TransformType.Encrypt);
        }

        /// <summary>
        /// Encrypts a stream using AES
        /// </summary>
        /// <param name="input">The stream containing the data to encrypt</param>
        /// <param name="output">The stream that will contain the encrypted data</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key with which to encrypt the data</param>
        /// <param name="mode">The mode to use with encrypting the data</param>
        /// <param name="padding">The padding method to use with encrypting the data</param>        
        public static void Encrypt(Stream input, Stream output, byte[] initializationVector, byte[] key, CipherMode mode, PaddingMode padding)
        {
            Transform(input, output, initializationVector, key, mode, padding, TransformType.Encrypt);
        }

        /// <summary>
        /// Encrypts a stream using AES
        /// </summary>
        /// <param name="input">The stream containing the data to encrypt</param>
        /// <param name="output">The stream that will contain the encrypted data</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key with which to encrypt the data</param>        
        public static void Encrypt(Stream input, Stream output, byte[] initializationVector, byte[] key)
        {
            Transform(input, output, initializationVector, key, CipherMode.CBC, PaddingMode.PKCS7, TransformType.Encrypt);
        }

        /// <summary>
        /// Decrypts a byte array using AES
        /// </summary>
        /// <param name="buffer">The byte array to decrypt</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key with which to decrypt the data</param>
        /// <param name="mode">The mode to use with decrypting the data</param>
        /// <param name="padding">The padding method to use with decrypting the data</param>
        /// <returns>An decrypted byte array</returns>
        public static byte[] Decrypt(byte[] buffer, byte[] initializationVector, byte[] key, CipherMode mode, PaddingMode padding)
        {
            // Mode, padding, key and IV must equal those used to encrypt.
            return Transform(buffer, initializationVector, key, mode, padding, TransformType.Decrypt);
        }

        /// <summary>
        /// Decrypts a byte array using AES
        /// </summary>
        /// <param name="buffer">The byte array to decrypt</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key with which to decrypt the data</param>        
        /// <returns>An decrypted byte array</returns>
        public static byte[] Decrypt(byte[] buffer, byte[] initializationVector, byte[] key)
        {
            return Transform(buffer, initializationVector, key, CipherMode.CBC, PaddingMode.PKCS7, TransformType.Decrypt);
        }

        /// <summary>
        /// Decrypts a stream using AES
        /// </summary>
        /// <param name="input">The stream containing the data to decypt</param>
        /// <param name="output">The stream that will contain the decrypted data</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key with which to decrypt the data</param>
        /// <param name="mode">The mode to use with decrypting the data</param>
        /// <param name="padding">The padding method to use with decrypting the data</param>        
        public static void Decrypt(Stream input, Stream output, byte[] initializationVector, byte[] key, CipherMode mode, PaddingMode padding)
        {
            Transform(input, output, initializationVector, key, mode, padding, TransformType.Decrypt);
        }

        /// <summary>
        /// Decrypts a stream using AES
        /// </summary>
        /// <param name="input">The stream containing the data to decypt</param>
        /// <param name="output">The stream that will contain the decrypted data</param>
        /// <param name="initializationVector">The initialization vector</param>
        /// <param name="key">The key with which to decrypt the data</param>        
        public static void Decrypt(Stream input, Stream output, byte[] initializationVector, byte[] key)
        {
            // As with the stream Encrypt, output is closed when this returns.
            Transform(input, output, initializationVector, key, CipherMode.CBC, PaddingMode.PKCS7, TransformType.Decrypt);
        }              
    }
}
