using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Concrete visitor implementing <see cref="ICaptureDataVisitor"/>.
    /// Visits data items and copies the value to a CSV file.
    /// </summary>
    /// <remarks>This class implements <see cref="IDisposable"/>.  Be sure to dispose of this class as soon as capturing all the data items is complete, to allow clients to access the generated file as soon as possible.</remarks>
    public sealed class CsvCaptureDataVisitor : ICaptureDataVisitor, IDisposable
    {
        private readonly string commonPath;
        private readonly string csvFilePrefix;
        /// <summary>
        /// Keyed by file name, which combines instrument and group identifier, so each instrument and
        /// group pair gets its own file.
        /// </summary>
        private readonly IDictionary<string, CsvBuilder> fileNameToCsvBuilder = new Dictionary<string, CsvBuilder>();
        /// <summary>
        /// Group identifiers whose metadata headers have already been written once; later items in
        /// the same group write values only.
        /// </summary>
        private readonly IList<string> metadatagroupIds = new List<string>();
        /// <summary>
        /// Builders created for items without both an instrument and a data group identifier.
        /// </summary>
        private readonly IList<CsvBuilder> ungroupedCsvBuilders = new List<CsvBuilder>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvCaptureDataVisitor"/> class.
        /// </summary>
        /// <param name="commonPath">The common folder path.</param>
        /// <param name="csvFilePrefix">The CSV file prefix.</param>
        public CsvCaptureDataVisitor(string commonPath, string csvFilePrefix)
        {
            this.commonPath = commonPath;
            this.csvFilePrefix = csvFilePrefix;
        }

        /// <inheritdoc />
        public void VisitAnalogWaveformData(AnalogWaveformDataItem dataItem)
        {
            // Shares one builder per data group, so each item below adds its column to the same
            // CSV as the rest of its group.
            var csvBuilder = GetOrCreateCsvBuilder(dataItem);
            // Metadata goes before the data column so the header rows line up above the samples in
            // that column.
            GroupMetaDataValuesForSameHeaders(dataItem, dataItem.AggregateMetaData, csvBuilder);
            csvBuilder.WriteSingleDataColumn(dataItem.WaveformData.GetRawData(), dataItem.Format, dataItem.Source);
        }

        /// <inheritdoc />
        public void VisitRelativeWaveformData(RelativeWaveformDataItem dataItem)
        {
            var csvBuilder = GetOrCreateCsvBuilder(dataItem);
            GroupMetaDataValuesForSameHeaders(dataItem, dataItem.AggregateMetaData, csvBuilder);
            csvBuilder.WriteSingleDataColumn(dataItem.RelativeWaveformData.GraphableWaveform.Samples.ToArray(), dataItem.Format, dataItem.Source);
        }

        /// <inheritdoc />
        public void VisitSpectrumData(SpectrumDataItem dataItem)
        {
            var csvBuilder = GetOrCreateCsvBuilder(dataItem);
            GroupMetaDataValuesForSameHeaders(dataItem, dataItem.AggregateMetaData, csvBuilder);
            csvBuilder.WriteSingleDataColumn(dataItem.SpectrumData.Samples.ToArray(), dataItem.Format, dataItem.Source);
        }

        /// <inheritdoc />
        public void VisitScalarData<TData>(ScalarDataItem<TData> dataItem)
        {
        }

        /// <inheritdoc />
        public void VisitTabularData(TabularDataItem dataItem)
        {
            // Tabular items write no metadata rows and no format, so each value is written as the
            // object it holds.
            var csvBuilder = GetOrCreateCsvBuilder(dataItem);
            csvBuilder.WriteSingleDataColumn<object>(dataItem.Data, null, dataItem.Source);
        }

        /// <inheritdoc />
        public void VisitXYData<TxData, TyData>(XYDataItem<TxData, TyData> dataItem)
        {
            var csvBuilder = GetOrCreateCsvBuilder(dataItem);
            GroupMetaDataValuesForSameHeaders(dataItem, dataItem.AggregateMetaData, csvBuilder);
            var xData = dataItem.XData;
            // The X column is written before any Y column, so X always comes first in an XY item's
            // group.
            csvBuilder.WriteSingleDataColumn(xData.Data, dataItem.XDataFormat, xData.Name);

            foreach (var yData in dataItem.YData)
            {
                csvBuilder.WriteSingleDataColumn(yData.Data, dataItem.YDataFormat, yData.Name);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Grouped builders are disposed here; builders made for ungrouped items are not
            // kept in the dictionary and are disposed by the second loop.
            foreach (var csvBuilder in fileNameToCsvBuilder.Values)
            {
                csvBuilder.Dispose();
            }

            foreach (var csvBuilder in ungroupedCsvBuilders)
            {
                csvBuilder.Dispose();
            }
        }

        private void GroupMetaDataValuesForSameHeaders(IDataItem dataItem, IEnumerable<KeyValuePair<string, string>> metadata, CsvBuilder csvBuilder)
        {
            // Items without this annotation get no metadata rows at all.
            var groupId = dataItem.GetAnnotation(AnnotationKey.GroupIdentifierForMetadataHeader);
            if (groupId != null)
            {
                // Since LabVIEW supports 2D arrays of strings only, this limits us to writing one headerWithMultipleValues per column
                if (metadatagroupIds.Contains(groupId))
                {
                    csvBuilder.WriteMetaData(metadata, writeHeaders: false);
                }
                else
                {
                    csvBuilder.WriteMetaData(metadata, writeHeaders: true);
                    metadatagroupIds.Add(groupId);
                }
            }
        }

        private CsvBuilder GetOrCreateCsvBuilder(IDataItem dataItem)
        {
            var instrumentId = dataItem.GetAnnotation(AnnotationKey.InstrumentIdentifier);
            var dataGroupId = dataItem.GetAnnotation(AnnotationKey.GroupIdentifierForData);
            // Without both an instrument and a data group identifier, the item gets its own file,
            // named from its header annotation.
            if (string.IsNullOrEmpty(instrumentId) || string.IsNullOrEmpty(dataGroupId))
            {
                var fileName = GetFileNameFromHeaderAnnotation(dataItem);
                // A new builder on every call: two ungrouped items with the same header target the
                // same path.
                var ungroupedCsvBuilder = new CsvBuilder(Core.IO.LongPath.Combine(commonPath, csvFilePrefix + " " + fileName + DataCaptureUtilities.CsvFileExtension));
                ungroupedCsvBuilders.Add(ungroupedCsvBuilder);
                return ungroupedCsvBuilder;
            }

            CsvBuilder csvBuilder = null;
            // The file name is prefix, a space, instrument identifier, separator and group
            // identifier; it keys the builder, so each instrument and group pair gets its own file.
            var csvFileName = csvFilePrefix + " " + instrumentId + Resources.Strings.DataCaptureGroupNameSeparator + dataGroupId;
            if (!fileNameToCsvBuilder.TryGetValue(csvFileName, out csvBuilder))
            {
                csvBuilder = new CsvBuilder(Core.IO.LongPath.Combine(commonPath, csvFileName + DataCaptureUtilities.CsvFileExtension));
                fileNameToCsvBuilder[csvFileName] = csvBuilder;
            }

            return csvBuilder;
        }

        private string GetFileNameFromHeaderAnnotation(IDataItem dataItem)
        {
            // Takes the first header annotation; with none, the default pair's null value is
            // passed to RemoveInvalidCharacters.
            return DataCaptureUtilities.RemoveInvalidCharacters(dataItem.Annotations.Where(x => x.Key == AnnotationKey.Header).FirstOrDefault().Value);
        }
    }
}
