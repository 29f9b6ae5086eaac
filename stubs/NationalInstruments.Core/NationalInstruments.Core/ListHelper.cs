// Stand-in for NationalInstruments.Core.ListHelper of the maker's core assembly.
using System.Collections.Generic;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Helpers for lists that may be null.
    /// </summary>
    public static class ListHelper
    {
        /// <summary>
        /// Gets the number of items in the list, or 0 when the list is null.
        /// </summary>
        public static int GetLength<T>(ICollection<T> list)
        {
            return list?.Count ?? 0;
        }
    }
}
