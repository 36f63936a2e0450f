namespace Welrizo.Common.Extensions
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides extension methods for working with dictionaries
    /// </summary>
    public static class DictionaryExtention
    {
        /// <summary>
        /// Gets the value associated with the specified key or the default value for the type if the key is not found
        /// </summary>
        /// <typeparam name="TKey">The key type</typeparam>
        /// <typeparam name="TValue">The value type</typeparam>
        /// <param name="dictionary">The dictionary instance</param>
        /// <param name="key">The key</param>
        /// <returns>The value</returns>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            // On a missing key TryGetValue sets result to default(TValue), so a missing key and a
            // stored default value look the same.
            dictionary.TryGetValue(key, out TValue result);
            return result;
        }
    }
}
