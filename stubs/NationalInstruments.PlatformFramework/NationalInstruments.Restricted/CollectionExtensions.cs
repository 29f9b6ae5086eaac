// Stand-in for the collection helpers of NationalInstruments.Restricted in the maker's platform assemblies.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Restricted
{
    /// <summary>
    /// Helpers on collections.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Gets whether the sequence holds no items.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }
    }
}
