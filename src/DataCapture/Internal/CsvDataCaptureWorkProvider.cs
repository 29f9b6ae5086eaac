using System.Collections.Generic;
using System.IO;
using System.Linq;
using NationalInstruments.Core.IO;
using NationalInstruments.InstrumentFramework.Resources;


namespace NationalInstruments.InstrumentFramework.DataCapture.Internal
{
    /// <summary>
    /// This class contains facilities that allow for writing data captured by an instruments session to CSV.
    /// </summary>
    /// <remarks>
    /// This class is responsible for visiting all data in the IDataItemsForInstrument dictionary, and generating CSV along the way when the
    /// associated methods are called.
    /// </remarks>
    internal sealed class CsvDataCaptureWorkProvider : IDataCaptureWorkProvider
    {
        private readonly string _csvFilePathPrefix;
        private readonly string _dataCaptureDirectory;

        public CsvDataCaptureWorkProvider(string dataCaptureDirectory, string csvFilePathPrefix)
        {
            _dataCaptureDirectory = dataCaptureDirectory;
            _csvFilePathPrefix = csvFilePathPrefix;
        }

        #region IDataCaptureWorkProvider Implementation

        /// <summary>
        /// Does CSV data capture work for the dataItemsForInstrument.
        /// </summary>
        public void DoDataCaptureWork(IDictionary<IInstrument, IList<IDataItem>> dataItemsForInstrumentsDictionary)
        {
            foreach (var dataItemsForInstrumentKvp in dataItemsForInstrumentsDictionary)
            {
                var configurationDataItemsForInstrument = new List<IDataItem>();
                var csvDataItemsForInstrument = new List<IDataItem>();
                foreach (var dataItem in dataItemsForInstrumentKvp.Value)
                {
                    // Any item that has a configuration annotation goes to JSON and is left out of
                    // the CSV.
                    if (dataItem.GetAnnotation(AnnotationKey.Configuration) != null)
                    {
                        configurationDataItemsForInstrument.Add(dataItem);
                    }
                    else
                    {
                        csvDataItemsForInstrument.Add(dataItem);
                    }
                }

                CaptureConfigurationJson(configurationDataItemsForInstrument);
                CaptureCsvData(csvDataItemsForInstrument);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Captures configuration data
        /// </summary>
        /// <param name="configurationDataItemsForInstrument"></param>
        private void CaptureConfigurationJson(IEnumerable<IDataItem> configurationDataItemsForInstrument)
        {
            var configurationNumber = 0;
            foreach (var dataItem in configurationDataItemsForInstrument)
            {
                // write configuration data into json file
                var instrumentIdentifier = dataItem.GetAnnotation(AnnotationKey.InstrumentIdentifier);
                // A further configuration item of the instrument gets a numbered file, as a
                // duplicate instrument name does, so none overwrites another.
                var suffix = ++configurationNumber > 1 ? $" ({configurationNumber})" : string.Empty;
                var path = LongPath.Combine(_dataCaptureDirectory, $"{_csvFilePathPrefix} {instrumentIdentifier}{Strings.DataCaptureGroupNameSeparator}{Strings.SFPConfiguration}{suffix}{DataCaptureUtilities.JsonFileExtension}");
                using (var sw = new StreamWriter(path, false))
                {
                    sw.WriteLine(dataItem.GetAnnotation(AnnotationKey.Configuration));
                }
            }
        }

        /// <summary>
        /// Captures CSV data
        /// </summary>
        /// <param name="csvDataItemsForInstrument"></param>
        private void CaptureCsvData(IEnumerable<IDataItem> csvDataItemsForInstrument)
        {
            // An empty list creates no visitor and writes no files.
            if (csvDataItemsForInstrument.Any())
            {
                // Disposing the visitor at the end of the using block is what writes all the CSV
                // files for this instrument.
                using (var visitor = new CsvDataCaptureVisitor(_dataCaptureDirectory, _csvFilePathPrefix))
                {
                    foreach (var dataItem in csvDataItemsForInstrument)
                    {
                        dataItem.Accept(visitor);
                    }
                }
            }
        }
        #endregion
    }
}
