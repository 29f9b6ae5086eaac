// Stand-in for NationalInstruments.Core.NaturalSortComparer of the maker's core assembly: a real natural sort.
using System;
using System.Collections.Generic;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Compares strings with their runs of digits taken as numbers, so that "Dev2" sorts before "Dev10".
    /// </summary>
    public sealed class NaturalSortComparer : IComparer<string>
    {
        /// <inheritdoc />
        public int Compare(string x, string y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    var digitsX = x.Substring(startX, i - startX).TrimStart('0');
                    var digitsY = y.Substring(startY, j - startY).TrimStart('0');
                    int result = digitsX.Length != digitsY.Length
                        ? digitsX.Length.CompareTo(digitsY.Length)
                        : string.CompareOrdinal(digitsX, digitsY);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    int result = string.Compare(x, i, y, j, 1, StringComparison.CurrentCultureIgnoreCase);
                    if (result != 0)
                    {
                        return result;
                    }

                    i++;
                    j++;
                }
            }

            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}
