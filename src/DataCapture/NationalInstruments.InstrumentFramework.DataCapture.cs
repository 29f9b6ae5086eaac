using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.DataCapture.Internal;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.Core.IO;
using NationalInstruments.Composition;

namespace NationalInstruments.InstrumentFramework.DataCapture
{
    /// <summary>
    /// Defines utilities related to the process of Data Capture.
    /// This includes defining constants related to Data Capture, as well as
    /// facilities for creating, and manipulating meta data.
    /// </summary>
    public static class DataCaptureUtilities
    {
        /// <summary>
        /// The CSV file extension
        /// </summary>
        public static readonly string CsvFileExtension = ".csv";

        /// <summary>
        /// The JSON file extension
        /// </summary>
        public static readonly string JsonFileExtension = ".json";

        /// <summary>
        /// Number to increment the precision of the value to obtain better precision.
        /// </summary>
        public const int DigitIncrement = 3;

        /// <summary>
        /// Multiple of ten used to represent Prefixes ("Tera","Giga","Mega","Kilo")
        /// </summary>
        public const int PrefixMultiplier = 1000;

        #region Datetime

        /// <summary>
        /// Gets the current culture long date and time pattern.
        /// </summary>
        /// <remarks>
        /// Some cultures like invariant, United States(en-US) etc. have default millisecond pattern in their system but some other cultures do not by default.
        /// Thus to changing a pattern one should change all current culture's datetimeformat. 
        /// </remarks>
        public static string DateTimeFormat { get; } = GetDateTimeFormat();

        /// <summary>
        /// Gets the <c>DatetimeFormat</c> with <c>ShortDatePattern</c> and <c>LongTimePattern</c>
        /// </summary>
        /// <returns></returns>
        public static string GetDateTimeFormat()
        {
            // Uses the culture of the calling thread. DateTimeFormat keeps the first result, so
            // later culture changes do not affect it.
            var shortDatePattern = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            var longTimePattern = DateTimeFormatInfo.CurrentInfo.LongTimePattern;
            
            // For example, en-US gives "M/d/yyyy h:mm:ss tt".
            string dateTimeFormat = shortDatePattern + " " + longTimePattern;

            // Traditional User Interface controls that support date/time entry, like the SubPanel,
            // appennd millisecond tokens to this string by default. When we use the default pattern
            // for csv files instead, we loose precision seen in DAQ applications such as Express.
            return Regex.Replace(dateTimeFormat, @"(:ss|:s)", "$1.fff");
        }
        #endregion

        #region Data Formatting
        /// <summary>
        /// Gets the raw value format.
        /// </summary>
        /// <remarks>
        /// 324 number of decimal place is being used because out of all floating point data types available in .net, double can have most decimal point. (i.e. System.Double.Epsilon.ToString())
        /// </remarks>
        public static string RawDoubleValueFormat { get; } = GetRawDoubleValueFormat();

        /// <summary>
        /// Gets the raw value format
        /// </summary>
        /// <returns></returns>
        public static string GetRawDoubleValueFormat()
        {
            // 324 optional digits let very small doubles, down to Double.Epsilon, print without
            // rounding to zero and without exponent notation.
            return "0." + new string('#', 324);
        }

        /// <summary>
        /// Gets the value format representing value relatively to the range.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public static string GetRelativeDoubleValueFormat(double range)
        {
            // default 7 decimal digits
            int precision = 7;
            // while range is less than 1, add 3 digits for each prefix step
            for (; range > 0 && range < 1; range *= PrefixMultiplier)
            {
                // Each time the range is scaled up by 1000 below 1, three more digits are added.
                // For example, range 0.0005 becomes 0.5 and then 500, giving 7 + 3 + 3 = 13
                // digits. A range of zero, a negative range or NaN keeps 7 digits.
                precision += DigitIncrement;
            }

            return "0." + new string('#', precision);
        }
        #endregion

        /// <summary>
        /// Create and return a new data capture. The data capture is responsible for writing data captured by this instrument session to the specified location.
        /// </summary>
        /// <param name="scheduledActivityManager"><c>IScheduledActivityManager</c> used to schedule write operations.</param>
        /// <param name="pathToTdmsFile">Specify fully qualified TDMS file path</param>
        /// <param name="csvFilePrefix">Specify prefix to use for CSV data captures.</param>
        /// <param name="dataCaptureWorkProviders"> Specify the data capture work providers </param>
        public static IDataCapture CreateDataCapture(IScheduledActivityManager scheduledActivityManager, string pathToTdmsFile, string csvFilePrefix, IEnumerable<IDataCaptureWorkProvider> dataCaptureWorkProviders)
        {
            return new DataCaptureWorker(scheduledActivityManager, pathToTdmsFile, csvFilePrefix, dataCaptureWorkProviders);
        }

        /// <summary>
        /// Create and return a new data capture work provider. This is used to write data to TDMS.
        /// </summary>
        /// <param name="host">The composition host used to create an implementation of a TDMS writer.</param>
        /// <param name="pathToTdmsFile">Specify fully qualified TDMS file path</param>
        /// <returns></returns>
        public static IDataCaptureWorkProvider CreateTdmsDataCaptureWorkProvider(ICompositionHost host,string pathToTdmsFile)
        {
            // The host parameter is not used here.
            return new TdmsDataCaptureWorkProvider(pathToTdmsFile);
        }

        /// <summary>
        /// Create and return a new data capture work provider. This is used to write data to CSV.
        /// </summary>
        /// <param name="dataCaptureDirectory">The directory where the csv files will be generated</param>
        /// <param name="prefixToCsvFilePaths">An optional prefix for the csv file names</param>
        public static IDataCaptureWorkProvider CreateCsvDataCaptureWorkProvider(string dataCaptureDirectory, string prefixToCsvFilePaths)
        {
            return new CsvDataCaptureWorkProvider(dataCaptureDirectory, prefixToCsvFilePaths);
        }

        /// <summary>
        /// Creates a name to identify a device in Data Capture.
        /// </summary>
        /// <param name="channelAlias">The channel alias for the identifier</param>
        /// <param name="source">The source of the channel for the identifier</param>
        public static string CreateUniqueChannelSourceName(string channelAlias, string source)
        {
            // For example, "Ch0" and "Dev1" give "Ch0 (Dev1)".
            return channelAlias + " (" + source + ")";
        }

        /// <summary>
        /// Creates a data items for the headers of statistics data and adds it to a list of data items.
        /// </summary>
        /// <param name="headerAnnotation">The annotation to categorize the header under</param>
        /// <param name="dataItems">The list of data items to add the headers to</param>
        /// <param name="groupIdentifierForData">The name to represent a group of data</param>
        public static void CreateAndAddStatisticsHeadersDataItem(KeyValuePair<AnnotationKey, string> headerAnnotation, IList<IDataItem> dataItems, string groupIdentifierForData)
        {
            // The order of these headers must match the value order in
            // CreateAndAddStatisticsDataItem.
            object[] values = {
                Strings.Channel,
                Strings.Measurement,
                Strings.Value,
                Strings.Mean,
                Strings.Minimum,
                Strings.Maximum,
                Strings.StatisticalRange,
                Strings.StandardDeviation,
                Strings.Count };

            var dataItem = new TabularDataItem(Strings.Headers, values);
            dataItem.Annotations.Add(headerAnnotation);
            dataItem.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.GroupIdentifierForData, groupIdentifierForData));
            dataItems.Add(dataItem);
        }

        /// <summary>
        /// Creates a data item of statistics and adds it to a list of data items.
        /// </summary>
        /// <param name="channel">The name of the channel that is measured</param>
        /// <param name="channelSource">The source of the channel</param>
        /// <param name="headerAnnotation">The annotation to categorize the data under</param>
        /// <param name="measurementName">The measurement taken for the channel</param>
        /// <param name="statistics">The statistics of a channel measurement</param>
        /// <param name="dataItems">The list of data items to add the data item to</param>
        /// <param name="groupIdentifierForData">The name to represent a group of data</param>
        public static void CreateAndAddStatisticsDataItem(IChannel channel, string channelSource, KeyValuePair<AnnotationKey, string> headerAnnotation, string measurementName, Statistics statistics,
            IList<IDataItem> dataItems, string groupIdentifierForData)
        {
            var channelName = channel.Alias.CurrentValue;
            var rawFormat = RawDoubleValueFormat;
            // Count uses its formatted text with units, while the other columns use the raw
            // format.
            object[] values = {
                channelName,
                measurementName,
                statistics.Value.CurrentValue.ToString(rawFormat),
                statistics.Mean.CurrentValue.ToString(rawFormat),
                statistics.Minimum.CurrentValue.ToString(rawFormat),
                statistics.Maximum.CurrentValue.ToString(rawFormat),
                statistics.Range.CurrentValue.ToString(rawFormat),
                statistics.StandardDeviation.CurrentValue.ToString(rawFormat),
                statistics.Count.FormattedValueWithUnits};

            // The name becomes the column header in the CSV. CsvBuilder drops a column whose
            // header is already present, so this name needs to be unique within its group.
            var dataItemName = CreateUniqueChannelSourceName(channelName, channelSource) + " " + measurementName;
            var dataItem = new TabularDataItem(dataItemName, values);
            dataItem.Annotations.Add(headerAnnotation);
            dataItem.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.GroupIdentifierForData, groupIdentifierForData));
            dataItems.Add(dataItem);
        }

        /// <summary>
        /// Creates a data item containing the instrument's configuration information, and adds it to a list of data items.
        /// </summary>
        /// <param name="instrument">The instrument</param>
        /// <param name="dataItems">The list of data items to add the data item to</param>
        public static void CollectInstrumentConfigurationData(IInstrument instrument, IList<IDataItem> dataItems)
        {
            var memento = instrument.Memento;
            var instrumentName = memento.Name.CurrentValue;
            // The serial numbers are joined with commas and no spaces, for example "Scope
            // (A1,B2)".
            var serialNumbers = string.Join(",", instrument.DeviceListInformation.DeviceIdentifiers.Select(x => x.Name));
            var dataItem = new ScalarDataItem<string>($"{instrumentName} ({serialNumbers})", memento.Configuration.CurrentValue);
            // A null resource string becomes empty so that the annotation value is never null.
            dataItem.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.Header, Strings.SFPConfigurations ?? ""));
            dataItem.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.Configuration, memento.Configuration.CurrentValue));

            dataItems.Add(dataItem);
        }

        /// <summary>
        /// Applies proper Data Capture conventions on file names for Data Capture.
        /// </summary>
        /// <param name="input">The file name to be converted</param>
        public static string RemoveInvalidCharacters(string input)
        {
            // we split on all invalid characters, trim each part and join the parts with single white spaces
            var temp = input.Split(LongPath.GetInvalidFileNameChars()).Select(part => part.Trim());
            // Each invalid character becomes a single space and each part is trimmed. For example,
            // "a/b" gives "a b". Neighbouring invalid characters give an empty part, so this can
            // leave double spaces.
            return String.Join(" ", temp);
        }

        private static IDictionary<IInstrument, string> CreateInstrumentIdentifierMap(IEnumerable<IInstrument> hostedInstruments)
        {
            var result = new Dictionary<IInstrument, string>();
            var takenNames = new HashSet<string>(StringComparer.InvariantCulture);
            foreach (var instrument in hostedInstruments)
            {
                var cleanName = DataCaptureUtilities.RemoveInvalidCharacters(instrument.Memento.Name.CurrentValue);
                var suffixCounter = 1;
                var potentialNewName = cleanName;
                // Duplicates get numbered from 2, so three "Scope" instruments become "Scope",
                // "Scope (2)" and "Scope (3)". The comparison is case sensitive.
                while (takenNames.Contains(potentialNewName))
                {
                    potentialNewName = $"{cleanName} ({++suffixCounter})";
                }
                takenNames.Add(potentialNewName);
                result[instrument] = potentialNewName;
            }
            return result;
        }

        public static void AssignInstrumentIdentifierToDataItems(IDictionary<IInstrument, IList<IDataItem>> dataItemsForInstrumentsDictionary)
        {
            // Identifiers follow the key order of the dictionary, so which duplicate gets which
            // suffix depends on that order.
            var instrumentIdentifierMap = CreateInstrumentIdentifierMap(dataItemsForInstrumentsDictionary.Keys);
            foreach (var dataItemsForInstrumentKvp in dataItemsForInstrumentsDictionary)
            {
                var cleanInstrumentIdentifier = instrumentIdentifierMap[dataItemsForInstrumentKvp.Key];

                foreach (var dataItem in dataItemsForInstrumentKvp.Value)
                {
                    dataItem.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.InstrumentIdentifier, cleanInstrumentIdentifier));
                }
            }
        }
    }
}
