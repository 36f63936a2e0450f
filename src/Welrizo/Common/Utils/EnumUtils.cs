namespace Welrizo.Common.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides methods for working with enumerated types
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// Gets a collection of values of the specified enum type
        /// </summary>
        /// <typeparam name="T">An enum type</typeparam>
        /// <returns>A collection of values</returns>
        public static IEnumerable<T> GetValues<T>()
        {
            // Values come back sorted by their underlying numeric value, not in declaration order.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        /// <summary>
        /// Gets the value from a description
        /// </summary>
        /// <typeparam name="T">An enum type</typeparam>
        /// <param name="description">The description</param>
        /// <returns>The enum value</returns>
        public static T GetValueFromDescription<T>(string description)
        {
            foreach (var field in typeof(T).GetFields())
            {
                // A field that has a Description attribute matches only on that text. Its name is
                // tried only when it has no such attribute.
                if (Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute)) is System.ComponentModel.DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    if (field.Name == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }
            // No match returns default(T), the zero value, which looks the same as a member
            // defined as zero.
            return default;
        }

        /// <summary>
        /// Converts a string to an enum type value
        /// </summary>
        /// <typeparam name="T">The enum type</typeparam>
        /// <param name="value">The string to convert</param>
        /// <returns>An enum type</returns>
        public static T ToEnum<T>(string value)
            where T : struct, IConvertible
        {
            // Parsing ignores case and throws ArgumentException for an unknown name. Numeric text
            // such as "3" is also accepted, even when no member has that value.
            return (T)Enum.Parse(typeof(T), value, true);            
        }

        /// <summary>
        /// Converts an Int32 to an enum type value
        /// </summary>
        /// <typeparam name="T">The enum type</typeparam>
        /// <param name="value">An Int32 value to be converted</param>
        /// <returns>An enum type</returns>
        public static T ToEnum<T>(int value)
            where T : struct, IConvertible
        {
            // Boxing then unboxing succeeds only when T's underlying type is Int32. No check is
            // made that the value is a defined member.
            return (T)(object)value;
        }      

        /// <summary>
        /// Converts a string to a Int32 of the specified enum type value
        /// </summary>
        /// <typeparam name="T">The enum type</typeparam>
        /// <param name="value">The string to convert</param>
        /// <returns>The enum value as an Int32.  Recommended if value is ambiguous.</returns>
        public static int ToInt<T>(string value)
            where T : struct, IConvertible
        {
            // The string is parsed to the member first, so a name shared with another member still
            // yields a single number.
            return Convert.ToInt32(ToEnum<T>(value));
        }       
    }
}
