// Stand-in for NationalInstruments.Core.IFileParser of the maker's core assembly.
using System;
using System.Collections.Generic;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Parses a file into rows of values.
    /// </summary>
    public interface IFileParser<out T>
    {
        /// <summary>Parses the file.</summary>
        IEnumerable<T[]> Parse(Uri filePath);
    }
}
