using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Contains extensions methods for the IDictionary type.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Adds the specified value to the dictionary at the specified key. If a value already exists at the key, the value is added to the list of existing values at the key.
        /// </summary>
        /// <typeparam name="TKey">The type of the dictionary.</typeparam>
        /// <typeparam name="TValue">The type of all elements in the collection.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The dictionary key.</param>
        /// <param name="value">The value.</param>
        public static void Add<TKey, TValue>(this IDictionary<TKey, IList<TValue>> dictionary, TKey key, TValue value)
        {
            // The factory is only invoked when the key is missing, so a new list is created once
            // per key, and repeated values under one key are all kept.
            dictionary.GetOrAdd(key, () => new List<TValue>()).Add(value);
        }

        /// <summary>
        /// Adds the specified value to the dictionary at the specified key. If a value already exists at the key, the value is added to the list of existing values at the key.
        /// </summary>
        /// <typeparam name="TKey">The type of the dictionary.</typeparam>
        /// <typeparam name="TValue">The type of all elements in the collection.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The dictionary key.</param>
        /// <param name="value">The value.</param>
        public static void Add<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            // GetOrAdd with new() creates an empty List the first time a key is seen.
            dictionary.GetOrAdd(key).Add(value);
        }

        /// <summary>
        /// Determines whether the dictionary contains the specified key/value pair.
        /// </summary>
        /// <typeparam name="TKey">The type of the dictionary.</typeparam>
        /// <typeparam name="TValue">The type of all elements in the collection.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The dictionary key.</param>
        /// <param name="value">The value.</param>
        /// <param name="valueComparer">The value comparer.</param>
        /// <returns><see langword="true"/> if there is a match; otherwise <see langword="false"/>.</returns>
        public static bool Contains<TKey, TValue>(this IDictionary<TKey, IList<TValue>> dictionary, TKey key, TValue value, IEqualityComparer<TValue> valueComparer)
        {
            // A missing key gives false without any comparer call; the comparer applies to values
            // only, and keys use the dictionary's own comparer.
            return dictionary.TryGetValue(key, out var existingValues) && existingValues.Contains(value, valueComparer);
        }

        /// <summary>
        /// Determines whether the dictionary contains the specified key/value pair.
        /// </summary>
        /// <typeparam name="TKey">The type of the dictionary.</typeparam>
        /// <typeparam name="TValue">The type of all elements in the collection.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The dictionary key.</param>
        /// <param name="value">The value.</param>
        /// <param name="valueComparer">The value comparer.</param>
        /// <returns><see langword="true"/> if there is a match; otherwise <see langword="false"/>.</returns>
        public static bool Contains<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value, IEqualityComparer<TValue> valueComparer)
        {
            return dictionary.TryGetValue(key, out var existingValues) && existingValues.Contains(value, valueComparer);
        }

        /// <summary>
        /// Gets the specified dictionary value or creates a new one and adds it if necessary.
        /// </summary>
        /// <typeparam name="TKey">The type of the dictionary.</typeparam>
        /// <typeparam name="TValue">The type of all elements in the collection.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The dictionary key.</param>
        /// <returns>The specified dictionary value or creates a new one if not previously specified.</returns>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
        {
            // The new() constraint lets the parameterless value be built lazily, only for keys
            // that are missing.
            return dictionary.GetOrAdd(key, () => new TValue());
        }

        /// <summary>
        /// Gets the value for the specified key or invokes the specified function to create a new one for the specified key.
        /// </summary>
        /// <typeparam name="TKey">The type of key.</typeparam>
        /// <typeparam name="TValue">The type of value.</typeparam>
        /// <param name="dictionary">The dictionary to query.</param>
        /// <param name="key">The key of the value to return.</param>
        /// <param name="newValue">A function to invoke that creates a new value for the key if the key is unmapped.</param>
        /// <returns>The value for the key if mapped; otherwise, the value returned by a call to <paramref name="newValue"/>.</returns>
        /// <remarks>If <paramref name="key"/> is unmapped, <paramref name="newValue"/> is invoked and the result is mapped to <paramref name="key"/>.</remarks>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, System.Func<TValue> newValue)
        {
            // This uses TryGetValue followed by an indexer set rather than Add, so there is no
            // duplicate-key exception. It is not atomic, so concurrent callers need outside
            // locking.
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = newValue();
                // The created value is stored before it is returned, so callers that change it
                // (for example by adding to a list) change the dictionary entry.
                dictionary[key] = value;
            }
            return value;
        }
    }
}
