using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.Core.IO;

namespace NationalInstruments.InstrumentFramework.DataCapture.Internal
{
    /// <summary>
    /// CSV data capture visitor
    /// </summary>
    internal sealed class CsvDataCaptureVisitor : IDataCaptureVisitor, IDisposable
    {
        private readonly string _commonPath;
        private readonly string _csvFilePrefix;
        /// <summary>
        /// Builders are keyed by file name, which combines instrument and group identifier, so each
        /// instrument and group pair gets its own builder and file.
        /// </summary>
        private readonly IDictionary<string, CsvBuilder> _fileNameToCsvBuilder = new Dictionary<string, CsvBuilder>();
        /// <summary>
        /// Remembers which metadata header groups have written their header row, so later items in
        /// the same group add only a values row.
        /// </summary>
        private readonly IList<string> _metadatagroupIds = new List<string>();

        public CsvDataCaptureVisitor(string commonPath, string csvFilePrefix)
        {
            this._commonPath = commonPath;
            this._csvFilePrefix = csvFilePrefix;
        }

        /// <summary>
        /// Build up the analog waveform data item.
        /// </summary>
        /// <param name="dataItem"></param>
        public void VisitAnalogWaveformData(AnalogWaveformDataItem dataItem)
        {
            var builder = GetOrCreateCsvBuilder(dataItem);

            GroupMetaDataValuesForSameHeaders(dataItem, dataItem.AggregateMetaData, builder);
            // The metadata is written before the column, and every item in a shared group appends
            // another metadata row.
            builder.WriteSingleDataColumn(dataItem.WaveformData.GetRawData(), dataItem.Format, dataItem.Source);
        }

        public void VisitRelativeWaveformData(RelativeWaveformDataItem dataItem)
        {
            var builder = GetOrCreateCsvBuilder(dataItem);

            GroupMetaDataValuesForSameHeaders(dataItem, dataItem.AggregateMetaData, builder);
            builder.WriteSingleDataColumn(dataItem.RelativeWaveformData.GraphableWaveform.Samples.ToArray(), dataItem.Format, dataItem.Source);
        }

        public void VisitSpectrumData(SpectrumDataItem dataItem)
        {
            var builder = GetOrCreateCsvBuilder(dataItem);

            GroupMetaDataValuesForSameHeaders(dataItem, dataItem.AggregateMetaData, builder);
            builder.WriteSingleDataColumn(dataItem.SpectrumData.Samples.ToArray(), dataItem.Format, dataItem.Source);
        }

        public void VisitScalarData<TData>(ScalarDataItem<TData> dataItem)
        {
            //Not Supported
        }

        /// <summary>
        /// Build up the tabular data item.
        /// </summary>
        /// <param name="dataItem"></param>
        public void VisitTabularData(TabularDataItem dataItem)
        { 
            var builder = GetOrCreateCsvBuilder(dataItem);
            // No format string is given, so values are written with ToString.
            builder.WriteSingleDataColumn(dataItem.Data, null, dataItem.Source);
        }

        /// <summary>
        /// Build up the xy data item.
        /// </summary>
        /// <param name="dataItem"></param>
        public void VisitXYData<TxData, TyData>(XYDataItem<TxData, TyData> dataItem)
        {
            var builder = GetOrCreateCsvBuilder(dataItem);
            
            GroupMetaDataValuesForSameHeaders(dataItem, dataItem.AggregateMetaData, builder);
            // Write out the x vector.
            var xData = dataItem.XData;
            builder.WriteSingleDataColumn(xData.Data, dataItem.XDataFormat, xData.Name);

            // Write out the Y vectors.
            // The XDataItem's format string overrides the individual YData vectors.
            foreach (var yData in dataItem.YData)
            {
                // All Y columns share one format string.
                builder.WriteSingleDataColumn(yData.Data, dataItem.YDataFormat, yData.Name);
            }
        }

        public void Dispose()
        {
            foreach (var builder in _fileNameToCsvBuilder.Values)
            {
                // Disposing each builder is what writes its file; nothing reaches disk before
                // this.
                builder.Dispose();
            }
        }

        /// <summary>
        /// This function groups metadata values for the same headers of different data items that has the same Metadata Header group id
        /// </summary>
        /// <param name="dataItem">The data item to be written</param>
        /// <param name="metadata">Meta data values of the data item</param>
        /// <param name="csvBuilder">CSV data Builder</param>
        private void GroupMetaDataValuesForSameHeaders(IDataItem dataItem, IEnumerable<KeyValuePair<string, string>> metadata, CsvBuilder csvBuilder)
        {
            var metaDataHeaderId = dataItem.GetAnnotation(AnnotationKey.GroupIdentifierForMetadataHeader);
            // Items without this annotation write no metadata at all.
            if (metaDataHeaderId != null)
            {
                if (_metadatagroupIds.Contains(metaDataHeaderId))
                {
                    csvBuilder.WriteMetaData(metadata, false);
                }
                else
                {
                    csvBuilder.WriteMetaData(metadata, true);
                    _metadatagroupIds.Add(metaDataHeaderId);
                }
            }
        }

        /// <summary>
        /// Gets the CSV builder for the instrument.
        /// If one does not already exist, it is created.
        /// </summary>
        /// <param name="dataItem">The data item that contains annotation group identifier.</param>
        private CsvBuilder GetOrCreateCsvBuilder(IDataItem dataItem)
        {
            var instrumentIdentifier = dataItem.GetAnnotation(AnnotationKey.InstrumentIdentifier);
            var groupIdentifier = dataItem.GetAnnotation(AnnotationKey.GroupIdentifierForData);
            if (string.IsNullOrEmpty(instrumentIdentifier) || string.IsNullOrEmpty(groupIdentifier))
            {
                // Both annotations are required because they make up the file name.
                throw new ArgumentException($@"Data item is missing required annotations: instrumentIdentifier=""{instrumentIdentifier}"" groupIdentifier=""{groupIdentifier}""");
            }

            CsvBuilder csvBuilder = null;
            // For example, prefix "Run" gives "Run <instrument><separator><group>.csv".
            var csvFileNameWithoutExtension = $"{_csvFilePrefix} {instrumentIdentifier}{Strings.DataCaptureGroupNameSeparator}{groupIdentifier}";
            if (!_fileNameToCsvBuilder.TryGetValue(csvFileNameWithoutExtension, out csvBuilder))
            {
                csvBuilder = new CsvBuilder(LongPath.Combine(this._commonPath, csvFileNameWithoutExtension + DataCaptureUtilities.CsvFileExtension));
                _fileNameToCsvBuilder[csvFileNameWithoutExtension] = csvBuilder;
            }
            return csvBuilder;
        }
    }
}
