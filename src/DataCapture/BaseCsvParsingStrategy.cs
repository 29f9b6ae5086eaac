using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.DataCapture
{
    /// <summary>
    /// Base class rendition for a CSV parsing strategy.  A strategy will
    /// provide a way to parse the contents of a CSV file into a series of
    /// records (usually interpreted as either rows or columns depending
    /// upon the flow of data).
    /// 
    /// This base class is intended to represent the strategy class for a
    /// particular data type.
    ///
    /// Deriving classes, should override and provide implementations of the
    /// <see cref="TryParseContents"/> function.
    /// </summary>
    /// <typeparam name="T">The source (sample) type handled by this strategy.</typeparam>
    public abstract class BaseCsvParsingStrategy<T> : ICsvParsingStrategy<T>
        where T : struct
    {
        /// <summary>
        /// Protected member for use with deriving classes.
        /// 
        /// Holds the delegate that will be used to parse data items from a string to
        /// the required <typeparamref name="T"/> form.
        /// </summary>
        protected readonly TryParseDataItemDelegate<T> TryParseDataItem;

        /// <summary>
        /// The item parser is stored as given; derived classes call it for every cell.
        /// </summary>
        protected BaseCsvParsingStrategy(
            TryParseDataItemDelegate<T> tryParseDataItemDelegate,
            IEnumerable<string> customDelimiters)
        {
            TryParseDataItem = tryParseDataItemDelegate;
            // The current culture's list separator always comes first, followed by any custom
            // delimiters.
            Delimiters = CombineDelimiters(CreateDefaultDelimiters(), customDelimiters);
        }

        /// <summary>
        /// Protected member for use with deriving classes.
        ///
        /// Delimiters that will be used when parsing data from a file.
        /// </summary>
        protected IReadOnlyList<string> Delimiters { get; }

        /// <summary>
        /// Attempts to the parse the contents provided, and if successfully
        /// parsed, returns an alternate representation of the parsed contents 
        /// as an enumerable of vectors (where a vector is a parsed collection
        /// of one or more such <typeparamref name="T"/> items.
        ///
        /// Deriving classes should override, and provide an appropriate
        /// implementation for this function.
        /// </summary>
        /// <param name="contents">Contents to attempt to parse.</param>
        /// <param name="vectors">Carries an enumerable of vectors that represent the parsed contents.</param>
        /// <returns><c>true</c>, if the contents are valid and at least one vector was parsed, otherwise <c>false</c>.</returns>
        public abstract bool TryParseContents(string contents, out IEnumerable<string[]> vectors);

        /// <summary>
        /// Public function that will carry out an attempted translation of the provided vectors.
        /// </summary>
        /// <param name="vectors">Vectors to attempt to parse.</param>
        /// <param name="parsedVectors">IF successful, contains the enumerable collection of parsed data vectors.</param>
        /// <returns><c>true</c>, if the vectors were parsed, otherwise <c>false</c></returns>
        public bool TryParseVectors(IEnumerable<string[]> vectors, out IEnumerable<T[]> parsedVectors)
        {
            // All-or-nothing: the first vector that fails discards everything parsed so far.
            var parsedItems = new List<T[]>();

            foreach (var vector in vectors)
            {
                if (TryParseVector(vector, out var parsedVector))
                {
                    parsedItems.Add(parsedVector);
                    continue;
                }

                // On failure the output is an empty sequence, never null, so callers may enumerate
                // it safely.
                parsedVectors = Enumerable.Empty<T[]>();
                return false;
            }

            // An empty input sequence succeeds with an empty result.
            parsedVectors = parsedItems;
            return true;
        }

        /// <summary>
        /// Splits the contents into lines based upon typical notions of a new line.
        /// </summary>
        /// <param name="contents">The string contents to be split into lines.</param>
        protected static string[] SplitToLines(string contents)
        {
            // Valid separators for new lines
            return contents.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// Attempts to parse the provided vector into an array of the required type.
        /// </summary>
        /// <param name="vector">The vector to attempt to parse.</param>
        /// <param name="parsedVector">If successful, the parsed array of <typeparamref name="T"/> items.</param>
        /// <returns><c>true</c>, if the vector is successfully parsed, otherwise <c>false</c>.</returns>
        protected bool TryParseVector(string[] vector, out T[] parsedVector)
        {
            // Null or empty vectors count as failures, so one blank row fails the whole
            // TryParseVectors call.
            if (vector is null || vector.Length == 0)
            {
                parsedVector = new T[0];
                return false;
            }

            var items = new T[vector.Length];

            for (int i = 0; i < vector.Length; i++)
            {
                // Any unparsable cell rejects the entire vector; no partial arrays are returned.
                if (TryParseDataItem(vector[i], out var item))
                {
                    items[i] = item;
                    continue;
                }

                parsedVector = new T[0];
                return false;
            }

            parsedVector = items;
            return true;
        }

        private static string[] CombineDelimiters(string[] delimiters, IEnumerable<string> customDelimiters)
        {
            if (customDelimiters != null)
            {
                // Custom delimiters are appended without removing duplicates, so a duplicate of
                // the list separator appears twice.
                delimiters = delimiters.Concat(customDelimiters).ToArray();
            }

            return delimiters;
        }

        private static string[] CreateDefaultDelimiters()
        {
            // Culture dependent: with a list separator of ";" a comma is not a delimiter unless
            // passed as custom.
            return new[]
            {
                CultureInfo.CurrentCulture.TextInfo.ListSeparator,
            };
        }
    }
}
