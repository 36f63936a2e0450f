namespace Welrizo.Common.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides extension methods for working with collections
    /// </summary>
    public static class EnumerableExtension
    {
        /// <summary>
        /// Builds a comma separated string
        /// </summary>
        /// <typeparam name="TSource">Any type</typeparam>
        /// <param name="items">The collection of items</param>
        /// <param name="selector">A lambda expression to determine the output text of the items</param>
        /// <returns>A comma separated string</returns>
        public static string ToCsvString<TSource>(this IEnumerable<TSource> items, Func<TSource, string> selector)
        {
            if (items == null)
            {
                return null;
            }
            // The whole list gets one pair of quotes and items are not escaped, e.g. a and b give
            // "a,b". A null from the selector becomes empty.
            return $"\"{string.Join(",", items.Select(selector))}\"";
        }

        /// <summary>
        /// Gets an empty collection if the value is null
        /// </summary>
        /// <param name="items">The items to test</param>
        /// <returns>An empty collection</returns>
        public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> items)
        {
            // Lets callers enumerate a possibly null sequence without a null check.
            return items ?? Enumerable.Empty<T>();
        }        
    }
}
