namespace Welrizo.Common.Extensions
{
    using System;
    using System.Net;

    /// <summary>
    /// Provides extension methods for working with UInt32 values
    /// </summary>
    public static class UInt32Extension
    {
        /// <summary>
        /// Converts the UInt32 to host order
        /// </summary>
        /// <param name="value">The UInt32 to convert</param>
        /// <returns>The value in host order</returns>
        public static uint NetworkToHostOrder(this uint value)
        {
            // The value passes through int so its bits are unchanged. On little-endian machines
            // the bytes are reversed, e.g. 0x01020304 becomes 0x04030201.
            return (uint)IPAddress.NetworkToHostOrder((int)value);
        }

        /// <summary>
        /// Converts the UInt32 to network order
        /// </summary>
        /// <param name="value">The UInt32 to convert</param>
        /// <returns>The value in network order</returns>
        public static uint HostToNetworkOrder(this uint value)
        {
            // This is the same byte swap, so applying both conversions returns the original value.
            return (uint)IPAddress.HostToNetworkOrder((int)value);
        }

        /// <summary>
        /// Converts the UInt32 to DateTime
        /// </summary>
        /// <param name="value">he UInt32 to convert</param>
        /// <returns>A .NET DateTime value</returns>
        public static DateTime ToDateTime(this uint value)
        {
            // The value is taken as seconds after midnight 1 Jan 1970, with Unspecified Kind.
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(value);
        }
    }
}
