namespace Welrizo.Common.Extensions
{
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Provides extension methods for working with strings
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Attempt to split a string into two at the separator specified.
        /// </summary>
        /// <param name="input">The string to split</param>
        /// <param name="separator">One or more characters that separate the string</param>
        /// <param name="first">The first part of the string</param>
        /// <param name="last">The last part of the string</param>        
        public static void TrySplit(this string input, char[] separator, out string first, out string last)
        {
            first = null;
            last = null;

            if (input != null)
            {
                // The string is split on every separator, not just the first.
                string[] split = input.Split(separator);

                first = split[0];

                if (split.Length > 1)
                {
                    // Middle parts are dropped, so "a:b:c" split on ':' gives first "a" and last
                    // "c". With no separator present, last stays null.
                    last = split[split.Length - 1];
                }
            }
        }

        /// <summary>
        /// Returns an input value unless it is null or empty
        /// </summary>
        /// <param name="input">The input value</param>
        /// <returns>An input value unless it is null or empty (in which case it returns null)</returns>
        public static string ReturnNullIfNullOrEmpty(this string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                return input;
            }
            return null;
        }

        /// <summary>
        /// Returns the substring preceding the first occurrence of a specified char in the string
        /// </summary>
        /// <param name="input">The input value</param>
        /// <param name="value">The character to search for</param>
        /// <returns>An input value preceding the first occurrence specified character</returns>
        public static string SubstringFromFirstIndexOf(this string input, char value)
        {
            // A null input throws here.
            var index = input.IndexOf(value);

            if (index >= 0)
            {
                // For example, "a.b.c" with '.' gives "a".
                return input.Substring(0, index);
            }

            // No match gives an empty string, not the whole input.
            return string.Empty;
        }

        /// <summary>
        /// Returns the substring proceding the last occurrence of a specified char in the string
        /// </summary>
        /// <param name="input">The input value</param>
        /// <param name="value">The character to search for</param>
        /// <returns>An input value proceding the last occurrence specified character</returns>
        public static string SubstringFromLastIndexOf(this string input, char value)
        {
            var index = input.LastIndexOf(value);

            if (index >= 0)
            {
                // Returns the text after the last occurrence, e.g. "a.b.c" gives "c".
                return input.Substring(index + 1);
            }

            // No match gives an empty string, not the whole input.
            return string.Empty;
        }

        /// <summary>
        /// Shortens a string value to a specified max length
        /// </summary>
        /// <param name="input">The input value</param>
        /// <param name="maxLength">The max length of the output</param>
        /// <returns>A shortened string no larger than the specified max length</returns>
        public static string Truncate(this string input, int maxLength)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }

            // A maxLength at or above the length returns the input unchanged. A negative maxLength
            // throws.
            return input.Substring(0, System.Math.Min(input.Length, maxLength));
        }

        /// <summary>
        /// Determines if input value is formatted as an email address
        /// </summary>
        /// <param name="input">The email address</param>
        /// <returns>True if the input value is formatted as an email address, false otherwise</returns>
        public static bool IsEmailAddress(this string input)
        {
            return Regex.IsMatch(input, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        }

        /// <summary>
        /// Splits the input value into email addresses separated by semicolons or commas
        /// </summary>
        /// <param name="input">The email addresses</param>
        /// <returns>The trimmed, non-empty entries</returns>
        public static string[] SplitEmailAddresses(this string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return new string[0];

            // Semicolons and commas may be mixed. Entries are trimmed, blanks are dropped, and
            // duplicates are kept.
            var results = input.Split(new [] { ";", "," }, System.StringSplitOptions.RemoveEmptyEntries)
                                .Select(ea => ea.Trim())
                                .Where(ea => !string.IsNullOrWhiteSpace(ea))
                                .ToArray();

            return results;
        }
    }
}
