namespace Welrizo.Common.Utils
{
    using System;
    using System.Linq;

    /// <summary>
    /// Provides methods for working with byte arrays
    /// </summary>
    public static class ByteArrayUtils
    {
        /// <summary>
        /// Combines byte arrays into one array
        /// </summary>
        /// <param name="arrays">A collection of byte arrays</param>
        /// <returns>A byte array containing all of the input arrays in the same order they were provided</returns>
        public static byte[] CombineBytes(params byte[][] arrays)
        {
            // An empty argument list gives an empty array. A null inner array throws.
            byte[] rv = new byte[arrays.Sum(a => a.Length)];
            int offset = 0;
            foreach (byte[] array in arrays)
            {
                // Arrays are copied in argument order, and the frames in CryptoHelper rely on that
                // order.
                System.Buffer.BlockCopy(array, 0, rv, offset, array.Length);
                offset += array.Length;
            }
            return rv;
        }

        /// <summary>
        /// Attempt to split a byte array into two at the position specified.
        /// </summary>
        /// <param name="input">The byte array to split</param>
        /// <param name="splitCount">How many positions to split after</param>
        /// <param name="first">The first part of the byte array</param>
        /// <param name="last">The second part of the byte array</param>
        public static void TrySplitBytes(byte[] input, int splitCount, out byte[] first, out byte[] last)
        {
            // Both outputs start as null, so a null input leaves both null.
            first = null;
            last = null;

            if (input != null)
            {
                if (input.Length >= splitCount)
                {
                    int secondLength = input.Length - splitCount;

                    first = new byte[splitCount];
                    System.Buffer.BlockCopy(input, 0, first, 0, splitCount);

                    // Input exactly splitCount long leaves last null rather than empty. For
                    // example, 10 bytes split at 4 give 4 and 6, and split at 10 give 10 and null.
                    if (secondLength > 0)
                    {
                        last = new byte[secondLength];
                        System.Buffer.BlockCopy(input, splitCount, last, 0, secondLength);
                    }
                }
                else
                {
                    // Input shorter than splitCount is copied whole into first, and last stays
                    // null.
                    first = new byte[input.Length];
                    System.Buffer.BlockCopy(input, 0, first, 0, input.Length);
                }
            }
        }

        /// <summary>
        /// Compares two byte arrays for equality
        /// </summary>
        /// <param name="a1">The first byte array</param>
        /// <param name="a2">The second byte array</param>
        /// <returns>True if the two byte arrays are equal, false otherwise</returns>
        public static bool BytesEqual(byte[] a1, byte[] a2)
        {
            // Throws if either argument is null.
            return a1.SequenceEqual(a2);
        }

        /// <summary>
        /// Converts a base16 encoded string to a byte array
        /// </summary>
        /// <param name="input">A base16 encoded string</param>
        /// <returns>A byte array</returns>
        public static byte[] Base16ToByteArray(string input)
        {
            int inputLength = input.Length;
            byte[] copy = new byte[inputLength / 2];

            // Each pair of hex digits becomes one byte, in either case, e.g. "0aFF" gives {0x0A,
            // 0xFF}. An odd-length string throws at its last character.
            for (int x = 0; x < inputLength; x += 2)
            {
                copy[x / 2] = Convert.ToByte(input.Substring(x, 2), 16);
            }

            return copy;
        }
    }
}
