// Stand-in for the collection helpers in the root NationalInstruments namespace of the maker's core assembly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments
{
    /// <summary>
    /// Helpers on collections.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items to the collection, in order.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Gets the items that are not of type <typeparamref name="TExcluded"/>.
        /// </summary>
        public static IEnumerable<T> NotOfType<TExcluded, T>(this IEnumerable<T> source)
        {
            return source.Where(item => !(item is TExcluded));
        }
    }
}
