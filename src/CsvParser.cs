/*
 * Parses CSV text, from a file or from a string, into a sequence of struct arrays, handing the
 * splitting and value conversion to an injected strategy. The file entry point converts the path
 * to a long-path form, checks that the file exists and is not empty, reads the whole file, then
 * calls TryParse. The string entry point calls TryParse directly. TryParse runs the strategy's two
 * steps in order: split the text into string arrays, then convert those arrays to vectors. If
 * either step fails, both entry points throw InvalidFileException with a localized message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using Strings = NationalInstruments.InstrumentFramework.Resources.Strings;

namespace NationalInstruments.InstrumentFramework
{
    public class CsvParser<T> : IFileParser<T>, IStringParser<T> where T : struct
    {
        private readonly ICsvParsingStrategy<T> _csvParsingStrategy;

        public CsvParser(ICsvParsingStrategy<T> csvParsingStrategy)
        {
            _csvParsingStrategy = csvParsingStrategy;
        }

        IEnumerable<T[]> IFileParser<T>.Parse(Uri filePath)
        {
            IEnumerable<T[]> parsedContent;
            // The long-path form is used for every later file operation and for the file name in
            // error messages.
            var fileLongPath = LongPath.EnsureLongPathCompatible(filePath.LocalPath);
            var fileContents = GetFileContents(fileLongPath);

            if (TryParse(fileContents, out parsedContent))
            {
                return parsedContent;
            }

            var fileName = LongPath.GetFileName(fileLongPath);
            var fileLoadingErrorMessage = string.Format(Strings.LoadFileErrorDescription, fileName);
            throw new InvalidFileException(fileLoadingErrorMessage + Strings.InvalidDataFormatErrorDescription);
        }

        IEnumerable<T[]> IStringParser<T>.Parse(string stringToParse)
        {
            IEnumerable<T[]> parsedContent;
            if (TryParse(stringToParse, out parsedContent))
            {
                return parsedContent;
            }

            throw new InvalidFileException(Strings.LoadDataErrorDescription + Strings.InvalidDataFormatErrorDescription);
        }

        private static string GetFileContents(string fileLongPath)
        {
            ThrowIfFileIsInvalid(fileLongPath);
            string fileContents;
            // FileShare.ReadWrite lets the read succeed while another process still has the file
            // open for writing.
            using (var fileStream = LongPathFile.Open(fileLongPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                fileContents = new System.IO.StreamReader(fileStream).ReadToEnd();
            }

            return fileContents;
        }

        private static void ThrowIfFileIsInvalid(string fileLongPath)
        {
            var fileName = LongPath.GetFileName(fileLongPath);
            var fileLoadingErrorMessage = string.Format(Strings.LoadFileErrorDescription, fileName);

            if (!LongPathFile.Exists(fileLongPath))
            {
                fileLoadingErrorMessage += Strings.NonExistentFileErrorDescription;
                throw new InvalidFileException(fileLoadingErrorMessage);
            }

            // Empty files are rejected here, before any read, with their own message rather than
            // the generic invalid-format one.
            if (LongPathFile.GetFileSize(fileLongPath) <= 0)
            {
                fileLoadingErrorMessage += Strings.EmptyFileErrorDescription;
                throw new InvalidFileException(fileLoadingErrorMessage);
            }
        }

        private bool TryParse(string stringToParse, out IEnumerable<T[]> result)
        {
            IEnumerable<string[]> splitContent;

            // The && short-circuits, so TryParseVectors runs only when the split succeeded;
            // otherwise result is never assigned by the strategy.
            if (_csvParsingStrategy.TryParseContents(stringToParse, out splitContent) &&
                _csvParsingStrategy.TryParseVectors(splitContent, out result))
            {
                return true;
            }

            // Assigning an empty sequence meets the out-parameter rule and replaces any partial
            // result that TryParseVectors left behind.
            result = Enumerable.Empty<T[]>();
            return false;
        }
    }
}
