namespace Welrizo.Common.Utils
{
    using System;
    using System.Net;

    /// <summary>
    /// Provides methods for working with IP Addresses
    /// </summary>
    public static class IPAddressUtils
    {
        /// <summary>
        /// Converts a string to an Int32 value
        /// </summary>
        /// <param name="ipAddress">A string representation of the IP address</param>
        /// <returns>An object representation of the address</returns>
        public static int StringToInt32(string ipAddress)
        {
            return BitConverter.ToInt32(IPAddress.Parse(ipAddress).GetAddressBytes(), 0);
        }

        /// <summary>
        /// Converts a string to an Int32 value while switching between host order and network order
        /// </summary>
        /// <param name="ipAddress">A string representation of the IP address</param>
        /// <returns>An object representation of the address</returns>
        public static int HostToNetworkOrderToInt32(string ipAddress)
        {
            return IPAddress.HostToNetworkOrder(StringToInt32(ipAddress));
        }

        /// <summary>
        /// Converts a string to an UInt32 value
        /// </summary>
        /// <param name="ipAddress">A string representation of the IP address</param>
        /// <returns>An object representation of the address</returns>
        public static uint StringToUInt32(string ipAddress)
        {
            // The bits are reinterpreted without an overflow check.
            return (uint)StringToInt32(ipAddress);
        }

        /// <summary>
        /// Converts a string to an UInt32 value while switching between host order and network order
        /// </summary>
        /// <param name="ipAddress">A string representation of the IP address</param>
        /// <returns>An object representation of the address</returns>
        public static uint HostToNetworkOrderToUInt32(string ipAddress)
        {
            return (uint)IPAddress.HostToNetworkOrder(StringToInt32(ipAddress));
        }

        /// <summary>
        /// Converts a byte array to a string
        /// </summary>
        /// <param name="ipAddress">A byte array representation of the IP address</param>
        /// <returns>A string representation of the IP address</returns>
        public static string ByteArrayToString(byte[] ipAddress)
        {
            if (ipAddress != null && ipAddress.Length == 4)
            {
                // Octets are printed in array order. Any other length, including a 16-byte IPv6
                // address, returns null.
                return $"{ipAddress[0]}.{ipAddress[1]}.{ipAddress[2]}.{ipAddress[3]}";
            }
            return null;
        }
    }
}
