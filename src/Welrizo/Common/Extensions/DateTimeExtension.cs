namespace Welrizo.Common.Extensions
{
    using System;

    /// <summary>
    /// Provides extension methods for converting date and time values
    /// </summary>
    public static class DateTimeExtension
    {
        /// <summary>
        /// Converts a .NET DateTime to Unix Time
        /// </summary>
        /// <param name="value">A .NET DateTime value</param>
        /// <returns>A Unix Time integer</returns>
        public static uint ToUnixTime(this DateTime value)
        {
            // Same rule as DateTimeUtils: DateTime.Kind is ignored, fractions are rounded, and
            // dates before 1970 throw OverflowException.
            return Convert.ToUInt32((value - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        /// <summary>
        /// Converts a nullable .NET DateTime to Unix Time
        /// </summary>
        /// <param name="value">A .NET DateTime value</param>
        /// <returns>A Unix Time integer</returns>
        public static uint ToUnixTime(this DateTime? value)
        {
            if (!value.HasValue)
            {
                // Null gives 0, the same result as the epoch itself.
                return 0U;
            }
            return ToUnixTime(value.Value);
        }        
    }
}
