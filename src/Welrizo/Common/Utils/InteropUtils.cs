namespace Welrizo.Common.Utils
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides methods for working with interop
    /// </summary>
    public static class InteropUtils
    {
        /// <summary>
        /// Converts a byte array to a Structure
        /// </summary>
        /// <typeparam name="T">The type of the Structure</typeparam>
        /// <param name="bytes">A byte array</param>
        /// <returns>A Structure object of the specified type</returns>
        public static T ByteArrayToStructure<T>(byte[] bytes)
            where T : struct
        {
            // The array is pinned so the GC cannot move it while the marshaller reads from its
            // address. It must hold at least Marshal.SizeOf(T) bytes.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            T structure = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return structure;
        }

        /// <summary>
        /// Converts a Structure to a byte array
        /// </summary>
        /// <typeparam name="T">The type of the Structure</typeparam>
        /// <param name="structure">The Structure to convert</param>
        /// <returns>A byte array</returns>
        public static byte[] StructureToByteArray<T>(T structure)
        {
            // This is the unmanaged marshalled size, which can differ from the managed layout.
            int size = Marshal.SizeOf<T>(structure);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            byte[] bytes = new byte[size];
            Marshal.StructureToPtr(structure, buffer, false);
            Marshal.Copy(buffer, bytes, 0, size);
            Marshal.FreeHGlobal(buffer);
            return bytes;
        }                       
    }
}
