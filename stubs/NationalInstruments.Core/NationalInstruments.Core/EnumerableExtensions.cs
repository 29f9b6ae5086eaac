// Stand-in for the sequence helpers of NationalInstruments.Core in the maker's core assembly.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Helpers on sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Gets whether the sequence holds more than the given number of items; it reads no further than that.
        /// </summary>
        public static bool HasMoreThan<T>(this IEnumerable<T> source, int count)
        {
            return source.Skip(count).Any();
        }
    }
}
