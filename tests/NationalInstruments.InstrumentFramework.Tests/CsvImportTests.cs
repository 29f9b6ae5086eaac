/*
 * Tests reading comma- or semicolon-separated text into columns of doubles, from files and from
 * strings. One column-major strategy turns rows of cells into columns. CsvParser wraps it,
 * reporting missing, empty or malformed input as InvalidFileException. The strategy alone signals
 * failure by returning false. Each test instance writes its files into its own temporary directory
 * and deletes it on dispose.
 */
using System;
using System.IO;
using System.Linq;
using NationalInstruments.Core;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public sealed class CsvImportTests : IDisposable
    {
        private static readonly ICsvParsingStrategy<double> Strategy =
            new CsvColumnMajorParsingStrategy<double>(DataItemParserUtility.TryParseDoubleDataItem, ",");

        /// <summary>
        /// A random name per instance; xUnit creates one instance per test, so tests never share
        /// files.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public CsvImportTests()
        {
            Directory.CreateDirectory(_directory);
        }

        public void Dispose()
        {
            // Recursive, so files the test wrote are removed along with the directory.
            Directory.Delete(_directory, true);
        }

        [Fact]
        public void AFileOfRowsIsReadAsColumns()
        {
            // The header row does not show up in the columns. The empty cell in "2," leaves the
            // second column one value shorter, and trailing blank lines are ignored.
            var path = WriteFile("data.csv", "time,volts", "0,1.5", "1,2.5", "2,", "", "");

            var columns = CreateParser().Parse(new Uri(path)).ToList();

            Assert.Equal(new[] { 0.0, 1.0, 2.0 }, columns[0]);
            Assert.Equal(new[] { 1.5, 2.5 }, columns[1]);

            // Rows may end in a line feed or a carriage-return pair, whichever system wrote them.
            Assert.True(Strategy.TryParseContents("0,1.5\n1,2.5\r\n2,\r\n", out var mixed));
            // TryParseContents yields the cells as text, so its columns hold strings, not doubles.
            Assert.Equal(new[] { "1.5", "2.5" }, mixed.ToList()[1]);
        }

        [Fact]
        public void AStringIsParsedWithCustomDelimiters()
        {
            // The cast selects the overload that parses a string rather than a file.
            var parser = (IStringParser<double>)new CsvParser<double>(
                new CsvColumnMajorParsingStrategy<double>(DataItemParserUtility.TryParseDoubleDataItem, ";"));

            var columns = parser.Parse(string.Join(Environment.NewLine, "1;2;3", "4;5;6")).ToList();

            Assert.Equal(new[] { new[] { 1.0, 4.0 }, new[] { 2.0, 5.0 }, new[] { 3.0, 6.0 } }, columns);
            // Rows of unequal length cannot form columns and are rejected.
            Assert.Throws<InvalidFileException>(() => parser.Parse("1;2" + Environment.NewLine + "3"));
        }

        [Fact]
        public void AMissingEmptyOrMalformedFileGivesInvalidFileException()
        {
            var parser = CreateParser();
            Assert.Throws<InvalidFileException>(() => parser.Parse(new Uri(Path.Combine(_directory, "missing.csv"))));
            Assert.Throws<InvalidFileException>(() => parser.Parse(new Uri(WriteFile("empty.csv"))));
            // A cell that is not a number fails the whole file.
            Assert.Throws<InvalidFileException>(() => parser.Parse(new Uri(WriteFile("bad.csv", "1,2", "3,x"))));
        }

        /// <summary>
        /// Rejected cases: a blank line between rows, an empty leading cell, unequal rows, and a
        /// lone non-numeric row.
        /// </summary>
        [Theory]
        [InlineData("1,2", "", "3,4")]
        [InlineData("1,2", ",3", "4,5")]
        [InlineData("1,2", "3")]
        [InlineData("a,b")]
        public void MalformedTablesAreRejected(params string[] lines)
        {
            Assert.False(Strategy.TryParseContents(string.Join(Environment.NewLine, lines), out var columns));
            // On failure the output is an empty sequence, not null.
            Assert.Empty(columns);
        }

        private static IFileParser<double> CreateParser()
        {
            return new CsvParser<double>(Strategy);
        }

        private string WriteFile(string name, params string[] lines)
        {
            var path = Path.Combine(_directory, name);
            File.WriteAllText(path, string.Join(Environment.NewLine, lines));
            return path;
        }
    }
}
