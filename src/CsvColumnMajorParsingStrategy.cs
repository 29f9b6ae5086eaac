using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.DataCapture;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Csv parsing strategy that expects column (vertical) major data in the provided CSV text.
    /// For additional information on the expected text format, consult the bundled csv examples.
    /// </summary>
    /// <typeparam name="T">Type of the data in the table, eg. DateTime, double.</typeparam>
    public class CsvColumnMajorParsingStrategy<T> : BaseCsvParsingStrategy<T>
        where T : struct
    {
        /// <summary>
        /// Sentinel returned when no line starts with a value the delegate can parse.
        /// </summary>
        private const int UnknownDataRowIndex = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvColumnMajorParsingStrategy{T}"/> class that adds custom csv delimiters and is based on the provided TryParse delegate.
        /// </summary>
        /// <param name="tryParseDataItemDelegate">Delegate to the type's TryParse method.</param>
        /// <param name="customDelimiters">Custom delimiters.</param>
        public CsvColumnMajorParsingStrategy(TryParseDataItemDelegate<T> tryParseDataItemDelegate, params string[] customDelimiters)
            : base(tryParseDataItemDelegate, customDelimiters)
        {
        }

        /// <summary>
        /// Tries to parse the provided csv contents.
        /// </summary>
        /// <param name="contents">Contents of the csv text.</param>
        /// <param name="columns">The parsed columns if parsing succeeds, empty if not.</param>
        /// <returns>True if parsing is successful, false if not.</returns>
        public override bool TryParseContents(string contents, out IEnumerable<string[]> columns)
        {
            var lines = SplitToLines(contents);

            // Lines before the first parsable value, such as headers, are skipped.
            var dataRowIndex = GetIndexOfFirstDataRow(lines);
            if (dataRowIndex == UnknownDataRowIndex)
            {
                columns = Enumerable.Empty<string[]>();
                return false;
            }

            return TryParseDataRows(lines, dataRowIndex, out columns);
        }

        /// <summary>
        /// Determines whether there is an empty gap in any of the columns between the provided lines (the previous and the current one).
        /// Code uses the provided delimiters to parse the individual row items.
        /// </summary>
        /// <param name="prevLine">The previous line. If not provided, the function returns false.</param>
        /// <param name="currentLine">The second line to check for a gap.</param>
        /// <returns>True if there is at least 1 gap between the lines, false if not.</returns>
        private static bool IsGapPresentAboveDataItemInAnyColumn(string[] prevLine, string[] currentLine)
        {
            // The first table row has no previous row, so it can never have a gap above it.
            if (prevLine == null)
            {
                return false;
            }

            // Both arrays have the same length, because TryParseDataRows rejects rows whose item
            // count differs from the expected one.
            for (int i = 0; i < prevLine.Length; i++)
            {
                // A blank cell followed by a value means the column resumes after a hole, which
                // column-major data does not allow; trailing blanks only shorten a column.
                if (string.IsNullOrWhiteSpace(prevLine[i]) && !string.IsNullOrWhiteSpace(currentLine[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Transposes the rows of combined columns (CSV file data) into columns, removing gaps. This is designed to accept column major (vertical) data.
        /// </summary>
        /// <param name="lines">Lines of combined column CSV data.</param>
        /// <returns>Parsed columns of data from the lines.</returns>
        private static IEnumerable<string[]> Transpose(IList<string[]> lines)
        {
            var columns = new List<string[]>();

            // Every row has the same length, so the first row gives the column count.
            var columnsCount = lines.First().Length;
            for (int columnIndex = 0; columnIndex < columnsCount; columnIndex++)
            {
                // Blank cells are dropped, so columns may end up with different lengths; e.g. a
                // column of "1","2","" becomes two items.
                var items = lines.Select(line => line[columnIndex]).Where(dataItem => !string.IsNullOrWhiteSpace(dataItem));
                var itemList = new List<string>();
                itemList.AddRange(items);
                columns.Add(itemList.ToArray());
            }

            return columns;
        }

        /// <summary>
        /// Tries to parse the data rows (the table) into columns.
        /// </summary>
        /// <param name="lines">Lines of CSV text to parse.</param>
        /// <param name="firstDataRowIndex">Index of the first data row (table's first row) index.</param>
        /// <param name="columns">Parsed table's columns.</param>
        /// <returns>
        /// <see langword="true"/> if table is successfully parsed; otherwise <see langword="false"/>,
        /// in which case the <paramref name="columns"/> are empty, and not valid.</returns>
        private bool TryParseDataRows(string[] lines, int firstDataRowIndex, out IEnumerable<string[]> columns)
        {
            // Once a blank line is seen, any later non-blank line fails parsing; blank lines are
            // allowed only at the end.
            bool blankLineEncountered = false;
            var tableLines = new List<string[]>();

            var delimitersAsArray = Delimiters.ToArray();
            // The count ignores empty entries, so a first data row with a trailing delimiter or
            // blank cell gives fewer columns than the later full splits, and parsing fails.
            var expectedNumberOfColumns = lines[firstDataRowIndex].Split(delimitersAsArray, System.StringSplitOptions.RemoveEmptyEntries).Length;

            for (int i = firstDataRowIndex; i < lines.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(lines[i]))
                {
                    blankLineEncountered = true;
                    continue;
                }

                // Empty entries are kept here so blank cells hold their column position.
                var lineItems = lines[i].Split(delimitersAsArray, System.StringSplitOptions.None);
                var prevLineItems = tableLines.LastOrDefault();

                if (blankLineEncountered ||
                    lineItems.Length != expectedNumberOfColumns ||
                    IsGapPresentAboveDataItemInAnyColumn(prevLineItems, lineItems))
                {
                    columns = Enumerable.Empty<string[]>();
                    return false;
                }

                tableLines.Add(lineItems);
            }

            columns = Transpose(tableLines);
            return true;
        }

        /// <summary>
        /// Finds the first data row index in the provided lines.
        /// </summary>
        /// <param name="lines">The lines of CSV text.</param>
        /// <returns>The index of the first data row, otherwise <see cref="UnknownDataRowIndex"/> if unable to determine it.</returns>
        private int GetIndexOfFirstDataRow(string[] lines)
        {
            var delimitersAsArray = Delimiters.ToArray();
            for (int i = 0; i < lines.Length; i++)
            {
                // Only the first cell of a line is tried, so a row whose first column is blank is
                // never taken as the start of the table.
                var dataItem = lines[i].Split(delimitersAsArray, System.StringSplitOptions.None).First();

                if (TryParseDataItem.Invoke(dataItem, out var _))
                {
                    return i;
                }
            }

            return UnknownDataRowIndex;
        }
    }
}
