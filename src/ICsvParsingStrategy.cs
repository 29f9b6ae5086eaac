using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface that provides parsing support for importing waveform CSV to analog data
    /// </summary>
    /// <remarks>
    /// Support for date-time, timestamp conversion, and all numeric scalar types is provided out-of-the-box.
    /// Clients may optionally implement this interface to provide a type-specific parsing strategy
    /// for converting a single string of a supported data type into an array of that type.
    /// </remarks>
    public interface ICsvParsingStrategy<T>
    where T : struct
    {
        /// <summary>
        /// Tries to parse a chunk of text into enumerable string vectors.
        /// </summary>
        /// <returns>Delimited data values</returns>
        bool TryParseContents(string contents, out IEnumerable<string[]> vectors);

        /// <summary>
        /// Tries to parse enumerable string vectors into parsed enumerable typed vectors.
        /// </summary>
        /// <returns>Data values to type T</returns>
        bool TryParseVectors(IEnumerable<string[]> vectors, out IEnumerable<T[]> parsedVectors);
    }
}
