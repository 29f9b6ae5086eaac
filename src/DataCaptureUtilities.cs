using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.Core.IO;
using NationalInstruments.InstrumentFramework.Resources;
using System.Globalization;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Utility class for collecting data from source to a data capture file.
    /// </summary>
    public static class DataCaptureUtilities
    {
        /// <summary>
        /// The CSV file extension.
        /// </summary>
        public static readonly string CsvFileExtension = ".csv";

        /// <summary>
        /// The JSON file extension.
        /// </summary>
        public static readonly string JsonFileExtension = ".json";


        /// <summary>
        /// Gets the date time format.
        /// </summary>
        /// <value>
        /// The date time format.
        /// </value>
        public static string DateTimeFormat { get; } = GetDateTimeFormat();

        /// <summary>
        /// Gets the raw double value format.
        /// </summary>
        /// <value>
        /// The raw double value format.
        /// </value>
        public static string RawDoubleValueFormat { get; } = GetRawDoubleValueFormat();

        /// <summary>
        /// How much to increment the decimal place range of the current format.
        /// </summary>
        public const int DigitIncrement = 3;

        /// <summary>
        /// Multiple to apply when incrementing.
        /// </summary>
        public const int PrefixMultiplier = 1000;

        /// <summary>
        /// Creates unique channel and source.
        /// </summary>
        /// <param name="channelAlias">The channel alias.</param>
        /// <param name="source">The source.</param>
        /// <returns>The channel alias followed by the source in parentheses.</returns>
        public static string CreateUniqueChannelSourceName(string channelAlias, string source)
        {
            // For example, "Ch1" and "Dev1/ai0" give "Ch1 (Dev1/ai0)".
            return string.Concat(channelAlias, " (", source, ")");
        }

        /// <summary>
        /// Create and add statistics headers data item to the specified data items using the instance specific header annotation.
        /// </summary>
        /// <param name="headerAnnotation">The header annotation.</param>
        /// <param name="dataItems">The data items.</param>
        /// <param name="groupIdentifierForData">The group identifier for data.</param>
        public static void CreateAndAddStatisticsHeadersDataItem(KeyValuePair<AnnotationKey, string> headerAnnotation, IList<IDataItem> dataItems, string groupIdentifierForData)
        {
            // Order must match the values built in CreateAndAddStatisticsDataItem, one column per
            // header.
            var statisticsHeaders = new string[]
            {
                Strings.Channel,
                Strings.Measurement,
                Strings.Value,
                Strings.Mean,
                Strings.Minimum,
                Strings.Maximum,
                Strings.StatisticalRange,
                Strings.StandardDeviation,
                Strings.Count
            };
            var statisticsHeaderItem = new TabularDataItem(Strings.Headers, statisticsHeaders);
            statisticsHeaderItem.Annotations.Add(headerAnnotation);
            // The same group identifier as the statistics rows puts the headers in the same CSV
            // file as those rows.
            statisticsHeaderItem.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.GroupIdentifierForData, groupIdentifierForData));
            dataItems.Add(statisticsHeaderItem);
        }

        /// <summary>
        /// Creates and adds statistics data item to the specified data items with the instance specific header annotation.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="channelSource">The channel source.</param>
        /// <param name="headerAnnotation">The header annotation.</param>
        /// <param name="measurementName">Name of the measurement.</param>
        /// <param name="statistics">The statistics.</param>
        /// <param name="dataItems">The data items.</param>
        /// <param name="groupIdentifierForData">The group identifier for data.</param>
        public static void CreateAndAddStatisticsDataItem(IChannel channel, string channelSource, KeyValuePair<AnnotationKey, string> headerAnnotation, string measurementName, Statistics statistics, IList<IDataItem> dataItems, string groupIdentifierForData)
        {
            var channelAlias = channel.Alias.CurrentValue;
            // A fixed-point format with up to 324 optional decimals, so values are written without
            // exponent notation or rounding.
            var format = RawDoubleValueFormat;
            var statisticsDataObjects = new object[]
            {
                channelAlias,
                measurementName,
                statistics.Value.CurrentValue.ToString(format),
                statistics.Mean.CurrentValue.ToString(format),
                statistics.Minimum.CurrentValue.ToString(format),
                statistics.Maximum.CurrentValue.ToString(format),
                statistics.Range.CurrentValue.ToString(format),
                statistics.StandardDeviation.CurrentValue.ToString(format),
                statistics.Count.FormattedValueWithUnits
            };
            var statisticsDataItem = new TabularDataItem(CreateUniqueChannelSourceName(channelAlias, channelSource) + " " + measurementName, statisticsDataObjects);
            statisticsDataItem.Annotations.Add(headerAnnotation);
            statisticsDataItem.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.GroupIdentifierForData, groupIdentifierForData));
            dataItems.Add(statisticsDataItem);
        }

        /// <summary>
        /// Collects the instrument configuration data.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="dataItems">The data items.</param>
        public static void CollectInstrumentConfigurationData(IInstrument instrument, IList<IDataItem> dataItems)
        {
            var memento = instrument.Memento;
            var instrumentName = memento.Name.CurrentValue;
            var resourceNames = string.Join(",", instrument.DeviceListInformation.DeviceNames);
            // For example, "Scope" with devices "Dev1" and "Dev2" is named "Scope (Dev1,Dev2)".
            var configurationPanelItem = new ScalarDataItem<string>(string.Format("{0} ({1})", instrumentName, resourceNames), memento.Configuration.CurrentValue);
            configurationPanelItem.Annotations.Add(
                new KeyValuePair<AnnotationKey, string>(AnnotationKey.Header, (Strings.SFPConfigurations ?? "")));
            configurationPanelItem.Annotations.Add(
                new KeyValuePair<AnnotationKey, string>(AnnotationKey.Configuration, memento.Configuration.CurrentValue));
            dataItems.Add(configurationPanelItem);
        }

        /// <summary>
        /// Removes the invalid characters from the input.
        /// Replaces invalid characters with a space and trims the input.
        /// </summary>
        /// <param name="input">Input string.</param>
        /// <returns>
        /// Return string without the invalid characters.
        /// </returns>
        public static string RemoveInvalidCharacters(string input)
        {
            // Each invalid file-name character becomes a single space and parts are trimmed: "a/b"
            // gives "a b"; consecutive invalid characters leave extra spaces.
            var parts = input.Split(LongPath.GetInvalidFileNameChars()).Select(part => part.Trim());
            return string.Join(" ", parts);
        }

        /// <summary>
        /// Gets the date time format string.
        /// </summary>
        /// <returns>date time format string.</returns>
        public static string GetDateTimeFormat()
        {
            var dateFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            var timeFormat = DateTimeFormatInfo.CurrentInfo.LongTimePattern;
            string format = dateFormat + " " + timeFormat;

            // Adds milliseconds after the seconds field: "h:mm:ss tt" becomes "h:mm:ss.fff tt".
            var secondMarginForErrorFormat = System.Text.RegularExpressions.Regex.Replace(format, "(:ss|:s)", "$1.fff");
            return secondMarginForErrorFormat;
        }

        /// <summary>
        /// Gets the raw double value format.
        /// </summary>
        /// <returns>raw double value format.</returns>
        public static string GetRawDoubleValueFormat()
        {
            // 324 optional digits are enough to print the smallest nonzero double, about 4.9E-324,
            // in fixed-point form.
            var longestHexStringOfDoubleType = new string(c: '#', count: 324);
            return $"0.{longestHexStringOfDoubleType}";
        }

        /// <summary>
        /// Gets the relative double value format.
        /// </summary>
        /// <param name="range">The relative difference of mapping.</param>
        /// <returns>Relative double value format.</returns>
        public static string GetRelativeDoubleValueFormat(double range)
        {
            // Three more decimals for each factor of 1000 below 1: range 0.5 gives 10, 0.0005
            // gives 13; zero, negative or 1 and above give 7.
            var initialDigit = 7;
            while (range > 0 && range < 1)
            {
                initialDigit += DigitIncrement;
                range *= PrefixMultiplier;
            }

            return $"0.{new string(c: '#', count: initialDigit)}";
        }
    }
}
