using System;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public sealed partial class CsvImportTests
    {
        private static readonly ICsvParsingStrategy<double> Strategy =
            new CsvColumnMajorParsingStrategy<double>(DataItemParserUtility.TryParseDoubleDataItem, ",");

        [Fact]
        public void RowsAreSplitIntoColumnsAfterTheHeader()
        {
            Assert.True(Strategy.TryParseContents(Lines("time,volts", "0,1.5", "1,2.5", "2,", "", ""), out var columns));
            Assert.True(Strategy.TryParseVectors(columns, out var parsed));

            Assert.Equal(new[] { new[] { 0.0, 1.0, 2.0 }, new[] { 1.5, 2.5 } }, parsed);
        }

        [Theory]
        [InlineData("1,2", "", "3,4")]
        [InlineData("1,2", ",3", "4,5")]
        [InlineData("1,2", "3")]
        [InlineData("a,b")]
        public void MalformedTablesAreRejected(params string[] lines)
        {
            Assert.False(Strategy.TryParseContents(Lines(lines), out var columns));
            Assert.Empty(columns);
        }

        [Fact]
        public void AnUnparsableCellRejectsEveryVector()
        {
            Assert.True(Strategy.TryParseContents(Lines("1,2", "3,x"), out var columns));
            Assert.False(Strategy.TryParseVectors(columns, out var parsed));
            Assert.Empty(parsed);
        }

        private static string Lines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }
    }
}
