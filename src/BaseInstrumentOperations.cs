using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides a base class for driver operations implementations.
    /// </summary>
    /// <typeparam name="TMementoType">The type of the instrument memento.</typeparam>
    /// <typeparam name="TDriverOperationsType">The type of the driver operations.</typeparam>
    public abstract class BaseInstrumentOperations<TMementoType, TDriverOperationsType> :
        IInstrumentOperations<TMementoType, TDriverOperationsType>,
        IConfigurationExchange
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        /// <summary>
        /// These hold the last exchanged configuration and format strings. They persist between
        /// imports and exports and start empty.
        /// </summary>
        string _configuration = string.Empty;
        string _configurationFormat = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInstrumentOperations{TMementoType, TDriverOperationsType}"/> class.
        /// </summary>
        /// <param name="driverFactory">The driver factory.</param>
        /// <param name="driverOperations">The driver operations.</param>
        /// <param name="notificationCollection">The instrument runtime notification collection.</param>
        protected BaseInstrumentOperations(IDriverFactory driverFactory,
            IDriverOperations driverOperations,
            IInstrumentNotificationCollection notificationCollection)
        {
            // The cast throws InvalidCastException if the driver operations given are not a
            // TDriverOperationsType. The driver factory is not stored.
            DriverOperations = (TDriverOperationsType)driverOperations;
            NotificationCollection = notificationCollection;
            StoppingFromMonitorModeChange = false;
        }

        /// <summary>
        /// Gets the TaskName provider for Instrument measurement execution
        /// </summary>
        public ITaskNameProvider TaskNameProvider { get; set; }

        /// <summary>
        /// Gets the work observer. This provides APIs for interacting with the runtime system, including the
        /// system's shared measurement clock.
        /// </summary>
        public IWorkObserver InstrumentWorkObserver { get; set; }

        /// <summary>
        /// Gets the hw driver operations.
        /// </summary>
        /// <value>
        /// The hw driver operations.
        /// </value>
        public TDriverOperationsType DriverOperations { get; }

        /// <summary>
        /// Gets a collection of notifications raised by the current instrument plug-in.
        /// </summary>
        /// <value>
        /// The fault collection.
        /// </value>
        public IInstrumentNotificationCollection NotificationCollection { get; }

        /// <summary>
        /// Gets a value indicating whether the instrument was validated.
        /// </summary>
        public bool Validated { get; private set; }

        /// <summary>
        /// Gets and sets if instrument operations has to observe changes of triggering graph to stop, in order to enable changes dynamically in MM mode.
        /// </summary>
        public bool StoppingFromMonitorModeChange { get; set; }

        /// <summary>
        /// Initializes the specified instrument memento.
        /// </summary>
        /// <param name="instrumentMemento">The instrument memento.</param>
        /// <param name="reset">if set to <c>true</c> [reset].</param>
        public void Initialize(TMementoType instrumentMemento, bool reset)
        {
            // The memento is not used here. The driver receives a unique internal task name for
            // each call.
            string tempTaskName = CreateTaskName(true);
            DriverOperations.Initialize(tempTaskName, reset);
        }

        /// <summary>
        /// Starts AI operations.
        /// </summary>
        public virtual void Start(TMementoType instrumentMemento)
        {
            DriverOperations.Start();
        }

        /// <summary>
        /// Stops AI operations.
        /// </summary>
        public virtual void Stop(TMementoType instrumentMemento)
        {
            DriverOperations.Stop();
        }

        /// <summary>
        /// Validates the configured parameters.
        /// </summary>
        public virtual void ValidateConfiguration(TMementoType instrumentMemento)
        {
            try
            {
                DriverOperations.ValidateConfiguration();
                // Validated is set only after the driver accepts the configuration. It also gates
                // ExportDriverConfiguration, so a failed validation stops later exports from
                // reading the driver.
                Validated = true;
            }
            catch (Exception)
            {
                // The flag is reset before rethrowing, so a failed validation also clears any
                // earlier success. The original exception still reaches the caller.
                Validated = false;
                throw;
            }
        }

        /// <summary>
        /// Clears the TaskName configuration.
        /// </summary>
        /// <param name="instrumentMemento">The instrument memento.</param>
        public void ClearConfiguration(TMementoType instrumentMemento)
        {
            // A fresh GUID name is made here too, so it never matches the one used at Initialize.
            string taskName = CreateTaskName(true);
            DriverOperations.ClearConfiguration(taskName);
        }

        /// <summary>
        /// Invalidates the configuration.
        /// </summary>
        public void InvalidateConfiguration()
        {
            // Clearing the flag makes later exports keep the last imported strings instead of
            // querying the driver.
            Validated = false;
        }

        /// <summary>
        /// Closes the driver.
        /// </summary>
        public virtual void Close(TMementoType instrumentMemento)
        {
            DriverOperations.Close();
        }

        /// <summary>
        /// Aborts the hardware operations.
        /// </summary>
        public void Abort(TMementoType instrumentMemento)
        {
            DriverOperations.Abort();
        }

        /// <summary>
        /// Exchanges the configuration.
        /// </summary>
        /// <param name="lexicon">Lexicon that defines the property names for the Instrument configuration container.</param>
        /// <param name="container">A container that is used to store the configuration.</param>
        /// <param name="export"><see langword="true"/> if operation is an export; <see langword="false"/> if it is an import.</param>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Export the configuration, if required
            if (export)
            {
                // Export must happen before the lexicon exchange so the container receives fresh
                // driver settings. When ExportDriverConfiguration skips the driver, the fields
                // keep whatever was last imported, so a round trip still writes the previous
                // configuration back out.
                ExportDriverConfiguration(ref _configuration, ref _configurationFormat);
            }

            // Exchange the configuration strings with the container
            lexicon.ExchangeConfiguration(
                container,
                lexicon.DriverTaskConfiguration,
                ref _configuration,
                export);
            lexicon.ExchangeConfiguration(
                container,
                lexicon.DriverTaskConfigurationFormat,
                ref _configurationFormat,
                export);

            // Import the configuration, if required
            if (!export)
            {
                // Import runs only after both strings have been read from the container. Only the
                // configuration string is passed to the driver; the format string is stored but
                // not used here.
                DriverOperations.ImportConfiguration(_configuration);
            }
        }

        /// <summary>
        /// Exports the configuration to a file.
        /// </summary>
        /// <param name="directoryName">The directory in which to save the file.</param>
        /// <param name="filePrefix">The text to preprend to the file name.</param>
        public void ExportConfigurationFile(string directoryName, string filePrefix)
        {
            DriverOperations.ExportConfigurationFile(directoryName, filePrefix);
        }

        /// <inheritdoc cref="NationalInstruments.InstrumentFramework.IInstrumentOperations{TMementoType, TDriverOperationsType}.EnterBatchScope"/>
        public virtual IDisposable EnterBatchScope(TMementoType memento)
        {
            // By default there is no batch scope. Callers get null and must handle it before
            // disposing.
            return null;
        }

        /// <inheritdoc cref="NationalInstruments.InstrumentFramework.IInstrumentOperations{TMementoType, TDriverOperationsType}.ShouldStartAfterMonitorModeChange"/>
        public virtual bool ShouldStartAfterMonitorModeChange(IInstrumentMemento memento)
        {
            // By default the instrument restarts after every monitor mode change.
            return true;
        }

        /// <summary>
        /// Creates an analog waveform with the given startTime, sampleInterval, and samples.
        /// </summary>
        /// <param name="startTime">The start time for the returned waveform.</param>
        /// <param name="sampleInterval">The sample interval for the returned waveform.</param>
        /// <param name="samples">The samples for the returned waveform.</param>
        /// <param name="name">The channel name for the returned waveform.</param>
        /// <param name="units">The units for the returned waveform.</param>
        /// <returns>An AnalogWaveform initialized with the specified information.</returns>
        protected AnalogWaveform<double> CreateAnalogWaveform(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, double[] samples, string name, IUnits units)
        {
            // Timing is regular from startTime. For example, a 1 ms interval over 1000 samples
            // spans one second.
            AnalogWaveform<double> waveform = AnalogWaveform<double>.FromArray1D(samples);
            waveform.PrecisionTiming = PrecisionWaveformTiming.CreateWithRegularInterval(sampleInterval, startTime);
            waveform.ChannelName = name;
            // Only the base units are recorded, so any scaling described by units is not carried
            // into the waveform.
            waveform.UnitDescription = units.BaseUnits;
            return waveform;
        }

        /// <summary>
        /// Creates a TaskName.
        /// </summary>
        /// <param name="internalName">
        /// if set to <c>true</c> [internal name].
        /// </param>
        protected string CreateTaskName(bool internalName)
        {
            var taskName = string.Empty;
            if (TaskNameProvider != null)
            {
                // Without a provider the name stays empty. A provider returning null falls back to
                // ".task". Internal names get a new GUID appended on every call, so Initialize and
                // ClearConfiguration each produce a different name. For example, with TaskName
                // "Scan" the result is "Scan" followed by 36 GUID characters.
                taskName = TaskNameProvider.TaskName ?? ".task";
                if (internalName)
                {
                    taskName += Guid.NewGuid().ToString();
                }
            }

            return taskName;
        }

        /// <summary>
        /// Default implementation of <see cref="IInstrumentOperations{TMementoType, TDriverOperationsType}.ShouldClearConfiguration"/>.
        /// </summary>
        /// <param name="updateInformation">See <see cref="IInstrumentOperations{TMementoType, TDriverOperationsType}.ShouldClearConfiguration"/></param>
        /// <returns>See <see cref="IInstrumentOperations{TMementoType, TDriverOperationsType}.ShouldClearConfiguration"/></returns>
        protected bool DefaultShouldClearConfiguration(IUpdateInformation updateInformation)
        {
            // Configuration is cleared when the update comes from the Stopped state or when any
            // channel was removed. In that case DetermineChannelsToConfigure sees
            // ConfigurationCleared and reconfigures everything.
            return (updateInformation.FromState == InstrumentState.Stopped) ||
                updateInformation.RemovedChannels.Any();
        }

        /// <summary>
        /// Determines the channels to configure.
        /// The default implementation is aware of channels that are new vs. those that may have been updated.  Clients
        /// may want to ignore expensive configurations from having to be done repeatedly.
        /// </summary>
        /// <typeparam name="TChannel">The channel type.</typeparam>
        /// <typeparam name="TDeviceCapabilities">The device cap type.</typeparam>
        /// <param name="instrumentMemento">The instrument memento.</param>
        /// <param name="updateInformation">The update information.</param>
        /// <returns>An enumerable of the channels to configure.</returns>
        protected IEnumerable<TChannel> DetermineChannelsToConfigure<TChannel, TDeviceCapabilities>(TMementoType instrumentMemento, IUpdateInformation updateInformation)
            where TChannel : HardwareChannel<TDriverOperationsType, TDeviceCapabilities>
            where TDeviceCapabilities : class, IDeviceCapabilities
        {
            // A set is used because a channel may be reached both as added and through a changed
            // attribute, and it must be configured only once.
            HashSet<TChannel> updatedChannelSet = new HashSet<TChannel>();
            if (updateInformation.ConfigurationCleared)
            {
                // After a clear, every channel of type TChannel in the memento is reconfigured,
                // whatever the update reported. Channels of other types are skipped silently.
                updatedChannelSet.AddRange(instrumentMemento.Channels.OfType<TChannel>());
            }
            else
            {
                // Added channels are looked up by their current name in the memento. The cast
                // throws if the channel found is not a TChannel.
                updatedChannelSet.AddRange(updateInformation.AddedChannels
                    .Select(addedChan => (TChannel)instrumentMemento.GetChannelByName(addedChan.Name.CurrentValue)));
                var attributesToChannels = instrumentMemento.AttributesToChannels;
                foreach (var driverAttribute in updateInformation.ChangedDriverAttributes)
                {
                    // Changed attributes that map to no channel are ignored.
                    if (attributesToChannels.TryGetValue(driverAttribute, out IChannel channel))
                    {
                        // If we get multiple attribute updates for a channel, then the updatedChannelSet will remain
                        // the same, since it uses a set. The actual # of channels configured won't change.
                        updatedChannelSet.Add((TChannel)channel);
                    }
                }
            }
            return updatedChannelSet;
        }

        /// <summary>
        /// Gets a collection of channels from the nimi, that are enabled in instruemnt design and their source devices exist in the system under DUT.
        /// </summary>
        protected IEnumerable<IChannel> GetEnabledAndPresentChannelsFromMemento(IInstrumentMemento instrumentMemento)
        {
            // Filters on Enabled first and materializes the result, so the device-manager lookups
            // below run only over enabled channels. The result is still lazy after ToList, so
            // Sources and device presence are read each time the caller enumerates it. A channel
            // is kept only if its source is known to the device manager and that device is not
            // reported Missing.
            return instrumentMemento
                .Channels
                .Where(channel => channel.Enabled.CurrentValue)
                .ToList()
                .Where(channel => DriverOperations.DeviceManager.Sources.Contains(channel.Source.CurrentValue))
                .Where(channel => DriverOperations.DeviceManager.GetDeviceInformationForSource(channel.Source.CurrentValue).DevicePresence != DevicePresence.Missing);
        }

        /// <summary>
        /// Exports instrument configuration from the driver, if supported.
        ///
        /// If the configuration export is not supported, default implementation uses values from previously imported configuration for
        /// <paramref name="configurationString"/> and <paramref name="configurationFormatString"/>.
        /// </summary>
        /// <param name="configurationString">Pre-existing instrument configuration import from document, if any.</param>
        /// <param name="configurationFormatString">
        /// Pre-existing instrument configuration format string indicating version, if any.
        /// </param>
        protected virtual void ExportDriverConfiguration(
            ref string configurationString,
            ref string configurationFormatString)
        {
            // We can't export if we aren't initialized.
            if (Validated)
            {
                // The exported name has no GUID suffix, so it differs from the names passed to
                // Initialize and ClearConfiguration.
                string taskName = CreateTaskName(false);
                DriverOperations.ExportConfiguration(taskName, out configurationString, out configurationFormatString);
            }
        }

        /// <summary>
        /// Updates the configuration.
        /// Note the user first should call <see cref="DetermineChannelsToConfigure"/> to get the list of channels requiring configuration updates.
        /// </summary>
        /// <param name="instrumentMemento">Memento for the instrument to update</param>
        /// <param name="updateInformation">Information describing what changed on the memento for driver configuration</param>
        public abstract void UpdateConfiguration(TMementoType instrumentMemento, IUpdateInformation updateInformation);

        /// <summary>
        /// Updates the image attributes on the driver.
        /// </summary>
        /// <param name="instrumentMemento">Memento for the instrument to update</param>
        /// <param name="changedImmediateDriverAttributes">Driver immediate attributes that changed on the memento for driver configuration</param>
        public abstract void UpdateImmediateAttributes(TMementoType instrumentMemento, IEnumerable<IAttribute> changedImmediateDriverAttributes);

        /// <inheritdoc />
        public abstract bool ShouldClearConfiguration(IUpdateInformation updateInformation);

        /// <inheritdoc />
        public abstract void QueryConfiguration(TMementoType instrumentMemento);
    }
}
