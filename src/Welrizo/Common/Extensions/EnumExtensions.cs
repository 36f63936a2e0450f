namespace Welrizo.Common.Extensions
{
    using Welrizo.Common.Attributes;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Provides extension methods for working with enumerated types
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets an attribute from a enumerated type value
        /// </summary>
        /// <typeparam name="T">The type of the attribute</typeparam>
        /// <param name="value">The enum value</param>
        /// <returns>An attribute</returns>        
        public static T GetAttributeOfType<T>(this Enum value)
            where T : Attribute
        {
            // The member is looked up by name. A value with no named member, or a flags
            // combination, finds no member, and indexing [0] then throws IndexOutOfRangeException.
            object[] attributes = value.GetType().GetMember(value.ToString())[0].GetCustomAttributes(typeof(T), false);
            // Only the first matching attribute is returned, and none gives null.
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }

        /// <summary>
        /// Gets a description attribute from a enumerated type value
        /// </summary>
        /// <param name="value">The enum value</param>
        /// <param name="useEnumValueIfNotFound">True if you want the enum value returned if the attribute is not found, false otherwise</param>
        /// <returns>A description string</returns>
        public static string GetDescriptionAttribute(this Enum value, bool useEnumValueIfNotFound)
        {
            DescriptionAttribute attribute = value.GetAttributeOfType<DescriptionAttribute>();

            if (attribute != null)
            {
                return attribute.Description;
            }

            if (useEnumValueIfNotFound)
            {
                // Falls back to the member name.
                return value.ToString();
            }

            return null;
        }

        /// <summary>
        /// Gets a index attribute from a enumerated type value
        /// </summary>
        /// <param name="value">The enum value</param>            
        /// <returns>An index or -1 if not found</returns>
        public static int GetIndexAttribute(this Enum value)
        {
            IndexAttribute attribute = value.GetAttributeOfType<IndexAttribute>();

            if (attribute != null)
            {
                return attribute.Index;
            }
            
            // -1 marks an absent attribute, so an Index of -1 cannot be told apart from one.
            return -1;
        }
    }
}
