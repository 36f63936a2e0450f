namespace Welrizo.Common.Extensions
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides extension methods for working with byte arrays
    /// </summary>
    public static class ByteArrayExtension
    {
        /// <summary>
        /// Copies the contents of a byte array to a new byte array
        /// </summary>
        /// <param name="bytes">A byte array</param>
        /// <returns>A copy of the input byte array</returns>
        public static byte[] CopyToNew(this byte[] bytes)
        {
            // The copy is independent, so changing either array later leaves the other untouched.
            // Throws on null.
            byte[] copy = new byte[bytes.Length];
            bytes.CopyTo(copy, 0);
            return copy;
        }

        /// <summary>
        /// Convert a byte array to a Structure
        /// </summary>
        /// <typeparam name="T">The type of the structure</typeparam>
        /// <param name="bytes">The byte array</param>
        /// <returns>A Structure object of the specified type</returns>        
        public static T ToStructure<T>(this byte[] bytes)
            where T : struct
        {
            // The array is pinned so its address stays valid while marshalling. It must hold at
            // least Marshal.SizeOf(T) bytes.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            T structure = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return structure;
        }

        /// <summary>
        /// Converts a byte array to base16 string
        /// </summary>
        /// <param name="bytes">A byte array</param>
        /// <returns>A base16 encoded string</returns>
        public static string ToBase16(this byte[] bytes)
        {
            // Output is uppercase hex with the dashes stripped, e.g. {0x0A, 0xFF} gives "0AFF".
            // Base16ToByteArray reverses it.
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
