// Stand-in for NationalInstruments.Core.HashCodeHelper of the maker's core assembly.
using System;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Combines hash codes.
    /// </summary>
    public static class HashCodeHelper
    {
        /// <summary>
        /// Combines the given hash codes into one, in order.
        /// </summary>
        public static int CombineHashCodes(params int[] hashCodes)
        {
            var hash = new HashCode();
            foreach (var hashCode in hashCodes)
            {
                hash.Add(hashCode);
            }

            return hash.ToHashCode();
        }
    }
}
