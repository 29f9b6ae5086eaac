using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface the defines the configuration keys (lexicon) used to define a configuration interchange format that will be used to read and write configurations from/to disk.
    /// </summary>
    public interface IConfigurationLexicon : ILexicon
    {
        /// <summary>
        /// Returns a key representing a instrument configuration collection.
        /// </summary>
        string Instrument { get; }

        /// <summary>
        /// Returns a key representing a driver state configuration key.  Useful for containing driver state/configuration.
        /// </summary>
        string Category { get; }

        /// <summary>
        /// Returns a key representing a driver state configuration key.  Useful for containing driver state/configuration.
        /// </summary>
        string InstrumentCategory { get; }

        /// <summary>
        /// Returns a key representing a raw instrument configuration key.
        /// </summary>
        string InstrumentConfiguration { get; }

        /// <summary>
        /// Returns a key representing a raw driver configuration configuration key.
        /// </summary>
        string DriverConfiguration { get; }

        /// <summary>
        /// Returns a key representing a raw driver task (fgen, dio, etc.) configuration configuration key.
        /// </summary>
        string DriverTaskConfiguration { get; }

        /// <summary>
        /// Returns a key representing a driver configuration format key.  Needed when the DriverTaskConfiguration is based on an xml state configuration file.
        /// </summary>
        string DriverTaskConfigurationFormat { get; }

        /// <summary>
        /// Returns a key representing the driver configurations that the application contains.
        /// </summary>
        string ApplicationFeatureConfigurations { get; }

        /// <summary>
        /// Returns a key representing an application feature.
        /// </summary>
        string Feature { get; }

        /// <summary>
        /// Returns a key representing a channel configuration collection.
        /// </summary>
        string Channels { get; }

        /// <summary>
        /// Returns a key representing the name of a channel.
        /// </summary>
        string ChannelName { get; }

        /// <summary>
        /// Returns a key representing the alias of a channel.
        /// </summary>
        string ChannelAlias { get; }

        /// <summary>
        /// Returns a key representing the index of a channel.
        /// </summary>
        string ChannelIndex { get; }

        /// <summary>
        /// Returns a key representing whether a channel is enabled.
        /// </summary>
        string ChannelEnabled { get; }

        /// <summary>
        /// Returns a key representing the source of a channel.
        /// </summary>
        string ChannelSource { get; }

        /// <summary>
        /// Returns a key representing the plot color of a channel.
        /// </summary>
        string ChannelPlotColor { get; }

        /// <summary>
        /// Returns a key representing the plot thickness of a channel.
        /// </summary>
        string ChannelPlotThickness { get; }

        /// <summary>
        /// Returns a key representing whether the plot of a channel is visible.
        /// </summary>
        string ChannelPlotVisible { get; }

        /// <summary>
        /// Returns a key representing a plot display settings configuration collection
        /// </summary>
        string DisplaySettings { get; }

        /// <summary>
        /// Returns a key representing the amount of previously collected points that are kept in memory and rendered in the plot
        /// </summary>
        string GraphHistoryLength { get; }

        /// <summary>
        /// Returns a key representing the units that a Y-axis shows
        /// </summary>
        string AxisUnits { get; }

        /// <summary>
        /// Returns a key representing the position of each axis used by a plot, left, bottom etc.
        /// </summary>
        string AxisOrientation { get; }

        /// <summary>
        /// Returns a key representing the format string that is used to represent and modify how values are displayed on the Y-axis.
        /// </summary>
        string AxisFormat { get; }

        /// <summary>
        /// Returns a key representing the label that is displayed on the Y-axis
        /// </summary>
        string AxisLabel { get; }

        /// <summary>
        /// Returns a key representing whether or not the Y-axis automatically recalculates the plot bounds when new data is displayed
        /// </summary>
        string AxisAutoScale { get; }

        /// <summary>
        /// Returns a key representing how the Y-axis scale values are being calculated
        /// </summary>
        string AxisScaleKind { get; }

        /// <summary>
        /// Returns a key representing the maximum value of the Y-axis being used
        /// </summary>
        string AxisMaximum { get; }

        /// <summary>
        /// Returns a key representing the minimum value of the Y-axis being used
        /// </summary>
        string AxisMinimum { get; }

        /// <summary>
        /// Returns a key representing the value that needs to be added/subtracted from the interpolation of the maximum value to put data on the display
        /// </summary>
        string AxisOffset { get; }

        /// <summary>
        /// Returns a key representing the index of an axis configuration.
        /// </summary>
        string AxisConfigurationIndex { get; }

        /// <summary>
        /// Returns a key representing the number of seconds of X-axis values to be displayed on a plot
        /// </summary>
        string ChartLengthInSeconds { get; }

        /// <summary>
        /// Returns a key representing the identifier of an axis
        /// </summary>
        string AxisIdentifier { get; }

        /// <summary>
        /// Returns a key representing the gRPC Device Server.
        /// </summary>
        string GrpcDeviceServer { get; }

        /// <summary>
        /// Allows for an object to trigger an exchange configuration with a unique constructor.
        /// </summary>
        void ExchangeConfiguration(JContainer container,
                                   string key,
                                   IConfigurationExchange configurationExchange,
                                   bool export);


        /// <summary>
        /// Serializes the attribute, use this method for interchange attribute types.
        /// </summary>
        void ExchangeConfiguration(JContainer container,
                                   string key,
                                   IAttributeExchange attribute,
                                   bool export);

        /// <summary>
        /// Returns data item from a container based on the chosen lexicon.
        /// </summary>
        void ExchangeConfiguration<TData>(JContainer container, string key, ref TData value, bool export);

        /// <summary>
        /// Serializes the channels.
        /// </summary>
        void ExchangeConfiguration<TChannelType>(JContainer container,
                              string key,
                              IList<TChannelType> list,
                              bool export,
                              IChannelQueueManager channelQueueManager) where TChannelType : IChannel, IConfigurationExchange;

        /// <summary>
        /// Serializes the axis configurations.
        /// </summary>
        void ExchangeConfiguration(JContainer container,
                                   string key,
                                   IEnumerable<NationalInstruments.InstrumentFramework.Axis.AxisConfiguration> axisConfigurationList,
                                   IAttributeSourceManager axisConfigurationManager,
                                   bool export);

        /// <summary>
        /// Gets function based on configuration key
        /// </summary>
        string GetFunction(JContainer container);

        /// <summary>
        /// Gets the source based on the configuration key
        /// </summary>
        string GetSource(JContainer container);

        /// <summary>
        /// Gets the name based on the configuration key
        /// </summary>
        string GetName(JContainer container);

        /// <summary>
        /// Gets the alias based on the configuration key
        /// </summary>
        string GetAlias(JContainer container);

        /// <summary>
        /// Gets the index based on the configuration key
        /// </summary>
        string GetIndex(JContainer container);

        /// <summary>
        /// Gets Channels JObject as JArray base on the configuration key
        /// </summary>
        JArray GetChannelsJson(JContainer configuration);

        /// <summary>
        /// Gets driver task configuration if it exists in the given configuration.
        /// </summary>
        void GetDriverTaskConfiguration(JContainer configuration, out string driverTask, out string driverTaskFormat);
    }
}
