/*
 * Buffers CSV content in memory and writes it to filePath only when Dispose runs, so the builder
 * must be disposed or nothing reaches disk. WriteMetaData queues metadata rows, and
 * WriteSingleDataColumn grows a rectangular data grid one column at a time, padding shorter
 * columns with empty cells. The written file has a metadata section, a blank line, then a data
 * section, each under a localized heading line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class CsvBuilder : IDisposable
    {
        private readonly string filePath;
        /// <summary>
        /// Captured once at construction, so a later culture change does not affect this file; it
        /// is "," in English cultures and ";" in many European ones.
        /// </summary>
        private readonly string columnSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        private readonly IList<List<string>> dataRowsToWrite;
        private readonly IList<List<string>> metaDataRowsToWrite;
        /// <summary>
        /// Number of columns already in the grid; ResizeDataRows prefills new rows with this many
        /// empty cells so every row keeps the same width.
        /// </summary>
        private int numberOfDataColumns;

        public CsvBuilder(string filePath)
        {
            this.filePath = filePath;
            dataRowsToWrite = new List<List<string>>();
            metaDataRowsToWrite = new List<List<string>>();
            numberOfDataColumns = 0;
        }

        /// <summary>
        /// Each call adds one values row, preceded by a keys row when writeHeader is true; metadata
        /// rows are not aligned with each other or with the data grid.
        /// </summary>
        public void WriteMetaData(IEnumerable<KeyValuePair<string, string>> metaData, bool writeHeader)
        {
            List<string> headers = new List<string>();
            List<string> metaDataValues = new List<string>();

            foreach (KeyValuePair<string, string> keyVal in metaData)
            {
                headers.Add(keyVal.Key);
                metaDataValues.Add(keyVal.Value);
            }

            if (writeHeader)
            {
                metaDataRowsToWrite.Add(headers);
            }

            metaDataRowsToWrite.Add(metaDataValues);
        }

        public void WriteSingleDataColumn<T>(IEnumerable<T> data, string columnFormatString, string columnHeader)
        {
            var list = (data as T[]) ?? data.ToArray();
            // Row 0 holds the headers, so a column of three values needs four rows.
            int rowsNeeded = list.Length + 1;
            ResizeDataRows(rowsNeeded);
            // A repeated header is ignored, so writing the same column twice keeps only the first
            // copy.
            if (dataRowsToWrite[0].Contains(columnHeader))
            {
                // This file already contains the data.
                return;
            }

            dataRowsToWrite[0].Add(columnHeader);
            for (int i = 0; i < rowsNeeded - 1; i++)
            {
                // The format string is spliced into a composite format using the current culture,
                // so "F3" turns 1.23456 into "1.235".
                var nextValue = string.IsNullOrEmpty(columnFormatString) ? list[i].ToString() : string.Format("{0:" + columnFormatString + "}", list[i]);
                dataRowsToWrite[i + 1].Add(nextValue);
            }

            // Rows beyond this column's length get an empty cell: a 2-value column added after a
            // 3-value one fills rows 1 and 2 and leaves row 3 empty.
            for (int i = rowsNeeded; i < dataRowsToWrite.Count; i++)
            {
                dataRowsToWrite[i].Add(string.Empty);
            }

            numberOfDataColumns++;
        }

        public void Dispose()
        {
            WriteToStream();
        }

        private void WriteToStream()
        {
            if (metaDataRowsToWrite.Any() || dataRowsToWrite.Any())
            {
                // Overwrites any existing file, and the encoding writes a UTF-8 byte order mark.
                var csvWriter = new StreamWriter(filePath, false, new UTF8Encoding(true));

                if (metaDataRowsToWrite.Any())
                {
                    WriteCsvRows(csvWriter, metaDataRowsToWrite, Strings.MetaData);
                    csvWriter.WriteLine();
                }

                if (dataRowsToWrite.Any())
                {
                    WriteCsvRows(csvWriter, dataRowsToWrite, Strings.Data);
                }

                csvWriter.Close();
                csvWriter.Dispose();
            }
        }

        private void WriteCsvRows(StreamWriter stream, IList<List<string>> rowsToWrite, string header)
        {
            stream.WriteLine(header);
            foreach (List<string> row in rowsToWrite)
            {
                string line = string.Join(columnSeparator, row.Select(EscapeField));
                stream.WriteLine(line);
            }
        }

        private string EscapeField(string field)
        {
            if (field == null)
            {
                // string.Join writes a null element as an empty field.
                return field;
            }

            if ((!string.IsNullOrEmpty(columnSeparator) && field.Contains(columnSeparator)) || field.Contains("\"") || field.Contains("\n") || field.Contains("\r"))
            {
                // Doubles embedded quotes and wraps the field, so a"b becomes "a""b".
                return "\"" + field.Replace("\"", "\"\"") + "\"";
            }

            return field;
        }

        private void ResizeDataRows(int newSize)
        {
            int sizeDiff = newSize - dataRowsToWrite.Count;

            if (sizeDiff <= 0)
            {
                return;
            }

            var stringsToAdd = new List<string>();
            for (int i = 0; i < numberOfDataColumns; i++)
            {
                stringsToAdd.Add(string.Empty);
            }

            for (int i = 0; i < sizeDiff; i++)
            {
                // Each new row gets its own copy of the padding list, because later Adds append to
                // each row separately.
                dataRowsToWrite.Add(new List<string>(stringsToAdd));
            }
        }
    }
}
