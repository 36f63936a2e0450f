namespace Welrizo.Common.Utils
{
    using System;

    /// <summary>
    /// Provides methods for working with date and time
    /// </summary>
    public static class DateTimeUtils
    {
        /// <summary>
        /// Converts a .NET DateTime to Unix Time
        /// </summary>
        /// <param name="value">A .NET DateTime value</param>
        /// <returns>A Unix Time integer</returns>
        public static uint ConvertToUnixTime(DateTime value)
        {
            // DateTime.Kind is ignored and the value is measured from midnight 1 Jan 1970 as-is.
            // Fractional seconds are rounded, and dates before 1970 throw OverflowException.
            return Convert.ToUInt32((value - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        /// <summary>
        /// Converts a nullable .NET DateTime to Unix Time
        /// </summary>
        /// <param name="value">A .NET DateTime value</param>
        /// <returns>A Unix Time integer</returns>
        public static uint ConvertToUnixTime(DateTime? value)
        {
            if (!value.HasValue)
            {
                // Null maps to 0, the same result as the epoch itself.
                return 0U;
            }
            return ConvertToUnixTime(value.Value);
        }

        /// <summary>
        /// Converts a Unix Time integer to a .NET DateTime
        /// </summary>
        /// <param name="value">The Unix Time</param>
        /// <returns>A .NET DateTime value</returns>
        public static DateTime ConvertToDateTime(uint value)
        {
            // The result has DateTimeKind.Unspecified.
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(value);
        }        
    }
}
