// Stand-in for NationalInstruments.Core.EnumerableHelper of the maker's core assembly.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Helpers on sequences.
    /// </summary>
    public static class EnumerableHelper
    {
        /// <summary>
        /// Gets whether the sequence holds more than the given number of items; it reads no further than that.
        /// </summary>
        public static bool HasMoreThan<T>(this IEnumerable<T> source, int count)
        {
            return source.Skip(count).Any();
        }

        /// <summary>
        /// Pairs the items of two sequences by position, as key and value; the shorter sequence ends the pairing.
        /// </summary>
        public static IEnumerable<KeyValuePair<TFirst, TSecond>> Zip<TFirst, TSecond>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second)
        {
            return Enumerable.Zip(first, second, (key, value) => new KeyValuePair<TFirst, TSecond>(key, value));
        }

        /// <summary>
        /// Adds the items to the collection, in order.
        /// </summary>
        public static void AddRange<T>(ICollection<T> collection, IEnumerable<T> items) => collection.AddRange(items);

        /// <summary>
        /// Returns a sequence that holds the one item.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// Returns the sequence with the item put before it.
        /// </summary>
        public static IEnumerable<T> Prepend<T>(IEnumerable<T> source, T item)
        {
            return Enumerable.Prepend(source, item);
        }

        /// <summary>
        /// Returns the sequence with the item put after it.
        /// </summary>
        public static IEnumerable<T> Append<T>(IEnumerable<T> source, T item)
        {
            return Enumerable.Append(source, item);
        }
    }
}
