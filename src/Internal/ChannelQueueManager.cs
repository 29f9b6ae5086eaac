/*
 * Defers channel creation and removal. The Add and Remove methods only put channel specifications
 * on the inherited AddQueue and RemoveQueue, and nothing reaches the mementos until
 * HandleAddedAttributeSources or HandleRemovedAttributeSources drains those queues. Draining an
 * added specification builds a model channel in ModelMemento, duplicates it into DriverMemento and
 * registers both, then records hardware devices in the shared DeviceListInformation. Removal finds
 * channels by name in both mementos, unregisters them and prunes the device list. Both handlers
 * log the resulting channel total and end by telling the two mementos which channels changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <inheritdoc/>
    internal sealed class ChannelQueueManager<TDriverOperationsType> : AttributeSourceManager<IChannelSpecification, IChannel>, IChannelQueueManager
        where TDriverOperationsType : class, IDriverOperations
    {
        readonly IDeviceManager _deviceManager;
        /// <summary>
        /// Number of blank specifications that each AddChannels call enqueues.
        /// </summary>
        readonly int _defaultNumberOfChannelsToAdd;
        readonly IInstrumentNotificationCollection _notificationCollection;
        readonly DeviceListInformation _deviceListInformation;
        readonly ICeipLogger _logger;
        /// <summary>
        /// When true, a removed hardware channel's device stays in the device list while any
        /// remaining model channel still names the same device; when false, the device is removed
        /// regardless.
        /// </summary>
        readonly bool _removeDeviceListInformationOnlyIfNotReferenced;

        public ChannelQueueManager(
            IDeviceManager deviceManager,
            IInstrumentNotificationCollection notificationCollection,
            int defaultNumberOfChannelsToAdd,
            DeviceListInformation deviceListInformation,
            ICeipLogger logger,
            bool removeDeviceListInformationOnlyIfNotReferenced)
        {
            _deviceManager = deviceManager;
            _notificationCollection = notificationCollection;
            _defaultNumberOfChannelsToAdd = defaultNumberOfChannelsToAdd;
            _deviceListInformation = deviceListInformation;
            _logger = logger;
            _removeDeviceListInformationOnlyIfNotReferenced = removeDeviceListInformationOnlyIfNotReferenced;
        }

        /// <inheritdoc/>
        public void AddChannels()
        {
            // Default channels are queued only when the device manager reports at least one
            // source; with none, the call does nothing.
            if (_deviceManager.Sources.Any())
            {
                // For example, a default of 4 enqueues four specifications built with the
                // parameterless constructor, none carrying a source.
                for (int i = 0; i < _defaultNumberOfChannelsToAdd; ++i)
                {
                    var channelSpecification = new ChannelSpecification();
                    AddQueue.Enqueue(channelSpecification);
                }
            }
        }

        /// <inheritdoc/>
        public void AddChannel(
            SourceIdentificationInformation sourceIdentificationInformation)
        {
            // Device presence is read here, at enqueue time, so the specification carries the
            // presence seen at this call rather than at handling.
            var deviceInformation = _deviceManager.GetDeviceInformationForSource(sourceIdentificationInformation);
            var channelSpecification = new ChannelSpecification(
                sourceIdentificationInformation.Source,
                null,
                sourceIdentificationInformation.ProductIdentifier,
                deviceInformation.DevicePresence);
            AddChannel(channelSpecification);
        }

        /// <inheritdoc/>
        public override void AddAttributeSource(IConfigurationLexicon lexicon, JObject container)
        {
            // The specification reads its function, source, name, alias, server and index from the
            // JSON through the lexicon, and resolves product identifier and presence against the
            // device list as it is built.
            var channelSpecification = new ChannelSpecificationByConfiguration(lexicon, container, _deviceListInformation);
            AddChannel(channelSpecification);
        }

        /// <inheritdoc/>
        public void AddChannel(IChannelSpecification channelSpecification)
        {
            // Only queues the specification; the channel exists after the next
            // HandleAddedAttributeSources.
            AddQueue.Enqueue(channelSpecification);
        }

        /// <inheritdoc/>
        public void RemoveChannels(IEnumerable<IChannel> channels)
        {
            foreach (var channel in channels)
            {
                // A removal is keyed only by the channel's current name, and
                // HandleRemovedAttributeSources looks it up by that name later, so the name must
                // still match when the queue is drained.
                RemoveQueue.Enqueue(new ChannelSpecification(channel.Name.CurrentValue));
            }
        }

        /// <inheritdoc/>
        public override void RemoveAllSources()
        {
            RemoveAllChannels();
        }

        /// <inheritdoc/>
        public override void ClearAddAndRemoveQueue()
        {
            // Drops pending work without touching channels already in either memento.
            AddQueue.Clear();
            RemoveQueue.Clear();
        }

        /// <inheritdoc/>
        public override IEnumerable<IAttributeSource> HandleAddedAttributeSources()
        {
            var models = new List<IChannel>();
            var drivers = new List<IChannel>();
            // The loop runs until TryDequeue finds the queue empty.
            while (AddQueue.TryDequeue(out var channelSpecification))
            {
                // The model channel comes from ModelMemento and its duplicate goes to
                // DriverMemento, so every added channel exists as a pair.
                var model = ModelMemento.CreateChannel(channelSpecification);
                var driver = model.Duplicate(DriverMemento);
                if (channelSpecification is ChannelSpecificationByConfiguration channelSpecificationByConfiguration)
                {
                    // If exchanging the configuration throws InstrumentFrameworkException, the
                    // failure is traced and continue skips both registrations, so neither memento
                    // gets the pair and it is left out of the returned list.
                    try
                    {
                        var channel = channelSpecificationByConfiguration;
                        // The driver channel takes the configuration while the driver memento lock
                        // is held; the using block releases it even when the exchange throws. The
                        // cast requires the duplicate to be a BaseChannel.
                        using (ObtainDriverMementoLock(driver))
                        {
                            ((BaseChannel)driver).ExchangeConfiguration(channel.Lexicon, channel.Container, false);
                            NotifyIfNeeded(
                                DriverMemento,
                                driver,
                                Resources.Strings.PlotVisibilityNotificationDescriptionOnLoad);
                        }
                    }
                    catch (InstrumentFrameworkException)
                    {
                        EventTracing.InstrumentFrameworkEventSource.Log.ExchangeConfigurationFailed(driver.Name.CurrentValue);
                        continue;
                    }
                }
                else
                {
                    //The Source property has been available since we became sessionless.
                    //Writing it before the channel is added greatly reduces CPU usage in multichannel scenarios.
                    //We must not send this to the grpc channels attribute source because it is a MockAttributeSource, so we check for null or empty to protect against that.
                    if (!string.IsNullOrEmpty(channelSpecification.Source) && model.Source.Available)
                    {
                        model.Source.CurrentValue = channelSpecification.Source;
                        model.Source.MarkDirty();
                    }
                    // Runs before the model is added, so the count seen by NotifyIfNeeded excludes
                    // this channel. With a preferred count of 4, adding a fifth channel (4
                    // existing) warns, but adding a fourth (3 existing) does not.
                    NotifyIfNeeded(
                        ModelMemento,
                        model,
                        Resources.Strings.PlotVisibilityNotificationDescriptionOnAdd);
                }

                ModelMemento.AddAttributeSource(model);
                DriverMemento.AddAttributeSource(driver);

                models.Add(model);
                drivers.Add(driver);
            }

            if (models.Count > 0)
            {
                // The logged value is the model memento's total channel count after the additions,
                // not the number added.
                _logger.LogChannelCreated(ModelMemento.Channels.Count());
            }

            if (models.Count > 0)
            {
                foreach (var channel in models)
                {
                    if (channel is IHardwareChannel)
                    {
                        _deviceListInformation.AddDevice(channel.DeviceIdInfo);
                    }
                }

                // The device list is updated before these calls, so observers of either memento
                // see the new devices.
                ModelMemento.OnChannelsAdded(models, _deviceListInformation);
                DriverMemento.OnChannelsAdded(drivers, _deviceListInformation);
            }
            // Only model channels are returned; an empty list means nothing was added.
            return models;
        }

        /// <inheritdoc/>
        public override IEnumerable<IAttributeSource> HandleRemovedAttributeSources()
        {
            var models = new List<IChannel>();
            var drivers = new List<IChannel>();
            while (RemoveQueue.TryDequeue(out var channelSpecification))
            {
                // First expects a channel with the queued name in each memento; a name with no
                // match throws InvalidOperationException.
                var modelChannel = ModelMemento.Channels.First(c => c.Name.CurrentValue.Equals(channelSpecification.Name));
                ModelMemento.RemoveAttributeSource(modelChannel);
                var driverChannel = DriverMemento.Channels.First(c => c.Name.CurrentValue.Equals(channelSpecification.Name));
                DriverMemento.RemoveAttributeSource(driverChannel);

                models.Add(modelChannel);
                drivers.Add(driverChannel);
            }

            if (models.Count > 0)
            {
                // Logs how many model channels remain.
                _logger.LogChannelDeleted(ModelMemento.Channels.Count());
            }

            if (models.Count > 0)
            {
                foreach (var channel in models)
                {
                    // The reference check runs after the removed channels have left ModelMemento,
                    // so it sees only the survivors. Removing one of two channels on the same
                    // device keeps the device; removing both removes it.
                    if (channel is IHardwareChannel)
                    {
                        //We can remove names based on sources, because we are a native system and we know we only care about present devices.
                        //In non-native system, where we also want to know about absent devices, we should instead call a method on an IDeviceManager interface
                        //to do the refcounting or look at the model memento. Those approaches will take into account which devices are in other instruments too.
                        if (!_removeDeviceListInformationOnlyIfNotReferenced || !ModelMemento.Channels.Any(modelChannel => modelChannel.DeviceIdInfo.Name.Equals(channel.DeviceIdInfo.Name)))
                        {
                            _deviceListInformation.RemoveDevice(channel.DeviceIdInfo);
                        }
                    }
                }

                // The device manager hears about the removed model channels before either memento
                // notifies its observers.
                _deviceManager.RemoveChannels(models);
                ModelMemento.OnChannelsRemoved(models, _deviceListInformation);
                DriverMemento.OnChannelsRemoved(drivers, _deviceListInformation);
            }
            return models;
        }

        /// <summary>
        /// Adds a plot-visibility warning to the notification collection only when the memento's
        /// graph option is Show and its channel count has reached the preferred number. The message
        /// argument picks the on-add or on-load wording.
        /// </summary>
        void NotifyIfNeeded(IInstrumentMemento memento, IChannel channel, string messageIfHidden)
        {
            if (memento.DisplaySettings.ShouldHideGraph.CurrentValue == HideGraphOptions.Show
                && memento.Channels.Count() >= memento.PreferredNumberOfChannels)
            {
                _notificationCollection.Add(
                    NotificationFactory.AnnounceFromWarning(
                        Resources.Strings.PlotVisibilityNotificationTitle,
                        messageIfHidden,
                        _notificationCollection,
                        NotificationIdentifier.PlotVisibilityWarning));
            }
        }

        void RemoveAllChannels()
        {
            // Every model channel present now gets a removal entry. Channels still waiting in
            // AddQueue are not yet in ModelMemento, so they are not covered.
            foreach (var channel in ModelMemento.Channels)
            {
                RemoveQueue.Enqueue(new ChannelSpecification(channel.Name.CurrentValue));
            }
        }
    }
}
