using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NationalInstruments.InstrumentFramework.Resources;
using System.Globalization;

namespace NationalInstruments.InstrumentFramework.DataCapture.Internal
{
    /// <summary>
    /// Builds up a commma-separated values (CSV) files.
    /// </summary>
    internal sealed class CsvBuilder : IDisposable
    {
        #region Fields

        /// <summary>
        /// The character used to separate two columns in the built CSV file.
        /// This is dependent on the culture.
        /// </summary>
        private readonly string _columnSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        /// <summary>
        /// The file to write the built CSV into. 
        /// This must be the full file name including an extension.
        /// </summary>
        private readonly string _filePath;

        /// <summary>
        /// Data to write to the CSV file when Dispose is called.
        /// This uses a list of lists instead of a 2d array to allow for
        /// variation in the number of rows in each column.
        /// </summary>
        private readonly IList<List<string>> _dataRowsToWrite;

        /// <summary>
        /// Data meta data that will be written to the CSV file when Dispose is called.
        /// </summary>
        private readonly IList<List<string>> _metaDataRowsToWrite;

        /// <summary>
        /// The number of data columns currently in the CSV file that is being built.
        /// </summary>
        private int _numberOfDataColumns;
        #endregion

        /// <summary>
        /// Initializes a new instance of the "CsvBuilder" class.
        /// </summary>
        /// <param name="filePath">The path to the file to write the built CSV into.</param>
        public CsvBuilder(string filePath)
        {
            _filePath = filePath;
            _dataRowsToWrite = new List<List<string>>();
            _metaDataRowsToWrite = new List<List<string>>();
            _numberOfDataColumns = 0;
        }

        #region Public Methods

        /// <summary>
        /// Writes the provided meta data to the meta data csv buffer with or without meta data header.
        /// </summary>
        /// <param name="metaData">The meta data to write.</param>
        /// <param name="writeHeader">The meta data header will be written with meta data.</param>
        public void WriteMetaData(IEnumerable<KeyValuePair<string, string>> metaData, bool writeHeader)
        {
            List<string> headers = new List<string>();
            List<string> values = new List<string>();

            foreach (var kvp in metaData)
            {
                headers.Add(kvp.Key);
                values.Add(kvp.Value);
            }

            if (writeHeader)
            {
                _metaDataRowsToWrite.Add(headers);
            }
            _metaDataRowsToWrite.Add(values);
        }

        /// <summary>
        /// Writes the provided data to a column in the CSV file.
        /// </summary>
        /// <param name="data">The data to write to the file.</param>
        /// <param name="columnFormatString">The format string to apply to the data when writing to the file.</param>
        /// <param name="columnHeader">The string that will be at the top of the column.</param>
        public void WriteSingleDataColumn<T>(IEnumerable<T> data, string columnFormatString, string columnHeader)
        {
            // Arrays are reused without copying; other sequences are enumerated once here.
            var newData = data as T[] ?? data.ToArray();
            int dataSize = newData.Length + 1; //Factor in header row or value row.
            // Rows are grown before the header check, so a skipped duplicate column can still add
            // empty rows.
            ResizeDataRows(dataSize);

            // If the data column already exists, we need to append. Do not add a new column.
            if (_dataRowsToWrite[0].Contains(columnHeader))
            {
                return;
            }

            // We aren't appending. Add the column.
            _dataRowsToWrite[0].Add(columnHeader);
            for (int i = 0; i < dataSize - 1; i++)
            {
                string str = string.IsNullOrEmpty(columnFormatString) ? newData[i].ToString() : string.Format("{0:" + columnFormatString + "}", newData[i]);
                _dataRowsToWrite[i + 1].Add(str);
            }
            // Rows left over from longer earlier columns are padded so that every row keeps the
            // same cell count.
            for (int i = dataSize; i < _dataRowsToWrite.Count; i++)
            {
                _dataRowsToWrite[i].Add(string.Empty);
            }
            _numberOfDataColumns++;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Flushes the data added to the CSV builder to the CSV file.
        /// </summary>
        public void Dispose()
        {
            WriteToStream();
        }

        /// <summary>
        /// Writes all data and meta data values to the CSV file
        /// </summary>
        private void WriteToStream()
        {
            if (_metaDataRowsToWrite.Any() || _dataRowsToWrite.Any())
            {
                // Overwrites the file and writes a UTF-8 byte order mark so spreadsheet programs
                // detect the encoding. Nothing is written if both buffers are empty.
                StreamWriter stream = new StreamWriter(_filePath, false, new UTF8Encoding(true));

                if (_metaDataRowsToWrite.Any())
                {
                    WriteCsvRows(stream, _metaDataRowsToWrite, Strings.MetaData);
                    // A blank line separates the metadata section from the data section.
                    stream.WriteLine();
                }

                if (_dataRowsToWrite.Any())
                {
                    WriteCsvRows(stream, _dataRowsToWrite, Strings.Data);
                }
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// Writes the specified data to the file stream.
        /// </summary>
        /// <param name="stream">The file stream to write to.</param>
        /// <param name="rowsToWrite">The rows to write as a list of list of strings.</param>
        /// <param name="header">header before writing rows</param>
        private void WriteCsvRows(StreamWriter stream, IList<List<string>> rowsToWrite, string header)
        {
            stream.WriteLine(header);
            foreach (var dataRow in rowsToWrite)
            {
                // Cells holding the list separator, a quote or a line break are quoted, so they
                // keep their column.
                string writeString = String.Join(_columnSeparator, dataRow.Select(EscapeField));
                stream.WriteLine(writeString);
            }
        }

        private string EscapeField(string field)
        {
            if (field == null)
            {
                return field;
            }

            if ((!string.IsNullOrEmpty(_columnSeparator) && field.Contains(_columnSeparator)) || field.Contains("\"") || field.Contains("\n") || field.Contains("\r"))
            {
                return "\"" + field.Replace("\"", "\"\"") + "\"";
            }

            return field;
        }

        /// <summary>
        /// Ensures that the data rows can fit the new data to be written.
        /// </summary>
        /// <param name="newSize">The size of the rows will need to be at least this big for the new data.</param>
        private void ResizeDataRows(int newSize)
        {
            // All rows are being written to on each iteration, so we only need to resize using the first list.
            int delta = newSize - _dataRowsToWrite.Count;
            // Rows are only ever added, never removed.
            if (delta <= 0)
            {
                return;
            }

            // We need to add in data for the columns we are going to add, so prepopulate
            // a list of empty strings whose size equals the current number of columns in the CSV file.
            List<string> dumbyColumn = new List<string>();
            // A new row is pre-filled with one empty cell per existing column, so the column added
            // next lines up at the right index.
            for (int k = 0; k < _numberOfDataColumns; k++)
            {
                dumbyColumn.Add(string.Empty);
            }

            // Now since all items in the list for a new row must be the same size as the other rows, 
            // we use the dumbyColumn to add on a new row each time.
            for (int k = 0; k < delta; k++)
            {
                // Adding a new instance of the dumbyColumn creates a new List, which would'be added by reference here. This is not what we want.
                _dataRowsToWrite.Add(new List<string>(dumbyColumn));
            }
        }
        #endregion
    }
}
