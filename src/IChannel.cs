using NationalInstruments.Controls;
using NationalInstruments.Core;
using System;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This interface represents a single instrument channel. Channels are stand alone pieces of measurement circuitry which are not dependent other channels.
    /// </summary>
    public interface IChannel : IAttributeSource, IComparable<IChannel>, IComparable
    {
        /// <summary>
        /// Gets the name of this channel.
        /// </summary>
        IStringAttribute Name { get; }

        /// <summary>
        /// Gets the attribute controlling the source shown in the source list on the Instrument Panel.  VersionOnExcept switch sources are shown as channels
        /// and are thus included in the source list.  Source strings are composed as follows:
        /// 1. Instrument/Mainframe Name, Switch Virtual Instrument Identifier, Switch Path, Channel Name as "PXIe-4141 Mainframe/ PowerSwitchA / ~0 / DC1"
        /// 2. Instrument Name, Channel Name as "PXIe-4141/DC1".
        /// 3. Instrument Name, Channel Number as "PXIe-4141/0".
        /// Numeric indices are suffixed with '~' to differentiate from Channel names that could be identical (e.g., 0 and "0").
        /// </summary>
        IEnumAttribute<string> Source { get; }

        /// <summary>
        /// Alias is the user supplied token ("alias") that is used in instrument driver session methods whenever a list of channels is required.
        /// When a user passes a list of channels to a method, they will usually pass this alias. This is because typically multiple channels are
        /// names are not unique. The channel name is provided as a convenience when the user might know there is a single channel with this name.
        /// Inside the method, this list of alias names may be parsed into a list of actual channel names. Because only  actual channel names are unique,
        /// the parsing step is the same for simple channels, virtualized switches, and mainframes with switch module plugins.
        ///
        /// The framework provides a set of static methods in ChannelParsing class that can be used to parse the alias list into objects that contain channel names and related
        /// strings.  For example see ChannelParsing.ParseChannelListAsChannelParameters.
        /// </summary>
        IStringAttribute Alias { get; }

        /// <summary>
        /// Gets a value indicating whether this channel is enabled.
        /// </summary>
        IBooleanAttribute Enabled { get; }

        /// <summary>
        /// Gets the Enum attribute which represents the plot thickness for the each channel in the plot. This is typically only visible for channel types which produce data.
        /// </summary>
        IEnumAttribute<int> PlotThickness { get; }

        /// <summary>
        /// Gets the boolean attribute which controls whether this channel's plot is visible on the instrument panel. This is typically only visible for channel types which produce data.
        /// </summary>
        IBooleanAttribute PlotVisible { get; }

        /// <summary>
        /// Gets the hexadecimal value indicating the current color of the plot for the channel. This is typically only visible for channel types which produce data. This value is represented
        /// as a string with the form "#AARRGGBB" where AARRGGBB are 8 hex digits representing a color in the format Alpha, Red, Green, Blue.
        /// </summary>
        IStringAttribute PlotColor { get; }

        /// <summary>
        /// Gets the active function of a channel.
        /// </summary>
        IEnumAttribute<string> ActiveFunction { get; }

        ///<summary>
        ///Gets a value indicating whether this channel is able to be duplicated (cloned).
        ///</summary>
        ///<remarks>
        ///The standard IChannel framework requires the <see href="CanDuplicate"></see> in order to copy the IChannel instance.
        ///There are special cases that the system channel does not support duplication because not all users have the action on delivering the technical fields to add channel instance in the instrument.
        ///Only GPIB Scanner channel is applicable for the most system channels.<br />
        ///<remarks/>
        bool CanDuplicate { get; }

        /// <summary>
        /// Gets the NI-DCPower product identifier for a DC Power channel.
        /// </summary>
        IIntegerAttribute ProductIdentifier { get; }

        /// <summary>
        /// Gets the current presence state of the device associated with this channel.
        /// </summary>
        DevicePresence DevicePresence { get; }

        /// <summary>
        /// Gets the source identification information of the <see cref="SourceIdInfo"/>.
        /// </summary>
        SourceIdentificationInformation SourceIdInfo { get; }

        /// <summary>
        /// Gets the physical device identification information for the device associated with this channel.
        /// </summary>
        DeviceIdentificationInformation DeviceIdInfo { get; }

        /// <summary>
        /// Gets the pin and site configurations defined for this channel.
        /// </summary>
        IPinSiteConfiguration PinSiteConfiguration { get; }

        /// <summary>
        /// Gets a value indicating whether the channel passes the specified criteria in <see cref="ChannelCollection.ActiveFilter"/>.
        /// </summary>
        bool MatchesUserFilter { get; }

        ///<summary>
        /// Gets a <see cref="ImageSource" /> instance that identifies the channel in the UI element (Instrument Panels etc..).
        ///</summary>
        ImageSource IconSource { get; }

        /// <summary>
        /// Determines if the source list for <see cref="Source"/> has sources that are not in the specified used sources list.
        /// </summary>
        /// <param name="usedSources">
        /// A list of sources that are used. Any source in the source list for <see cref="Source"/> which is not in this list
        /// will cause this method to return true.
        /// </param>
        /// <returns>
        /// True if the source filter contains the sources which are not in the specified used sources list.
        /// </returns>
        bool HasAvailableSources(System.Collections.Generic.IEnumerable<string> usedSources);

        /// <summary>
        /// Creates a new IChannel object that is a copy of the current instance.
        /// This method should be overridden as needed for multisite drivers.
        /// </summary>
        /// <param name="channelCollection">
        /// Specifies the ChannelCollection to which the new channel will belong.
        /// </param>
        /// <returns>
        /// A new IChannel that is a copy of this instance.
        /// </returns>
        IChannel Duplicate(IChannelCollection channelCollection);

        /// <summary>
        /// Performs any specialized initialization required for the channel. This method is intended to be used
        /// to perform any specialized actions need after the channel's attributes have been initialized.
        /// </summary>
        /// <param name="driverOperations">
        /// The Driver Operations class responsible for this channel
        /// </param>
        void Initialize(IDriverOperations driverOperations);

        /// <summary>
        /// Updates the device presence state for this channel.
        /// </summary>
        /// <param name="newDevicePresence">The new device presence.</param>
        void UpdateDevicePresence(DevicePresence newDevicePresence);

        /// <summary>
        /// Creates a new range with the given minimum and maximum values. By default the range object will be a
        /// System.Double range. This method should be overridden as needed for drivers with alternative requirements.
        /// </summary>
        /// <param name="minimum">The minimum value for the range.</param>
        /// <param name="maximum">The maximum value for the range.</param>
        /// <returns>A new range object.</returns>
        /// <example>
        /// The following example uses a NationalInstruments.DoubleTimeSpan value.
        /// <para></para>
        /// <c>return new NationalInstruments.Controls.NationalInstruments.Range&lt;DoubleTimeSpan&gt;(minimum, maximum);</c>
        /// </example>
        NationalInstruments.Controls.Range<double> CreateRange(double minimum, double maximum);

        /// <summary>
        /// this callback function is invoked when multisite and pin map information is changed for non-switch based drivers.
        /// </summary>
        /// <param name="sender">pin/site configuration interface object.</param>
        void OnPinSiteAwarePreferencesChanged(object sender);

        /// <summary>
        /// This callback function is invoked when site filter is changed for the non-switch based drivers.
        /// </summary>
        /// <param name="sender">pin/site configuration interface object.</param>
        /// <param name="chosenSite">new site information.</param>
        void OnSiteFilterSettingsChanged(object sender, int chosenSite);

        /// <summary>
        /// This callback function is invoked when the pin is selected in the multisite instrument panel file menu.
        /// </summary>
        /// <param name="isPinSelected">indicates whether the particular pin is selected.</param>
        void OnIsPinSelectedChanged(bool isPinSelected);
    }
}
