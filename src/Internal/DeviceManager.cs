/*
 * Keeps the list of hardware entries known to an instrument and answers lookups against it by
 * name, source, product id or device type. Driver factories turn creation records into entries:
 * those made by the primary factory go into the main collection, and those made only by a fallback
 * factory go into a secondary collection. AddDevices, RenameDevices and RemoveDevices change the
 * collections under one lock and rebuild parent or child entries affected by accessories and
 * renames. They also report each change to a presence strategy, then notify discovery observers
 * after releasing the lock. Once Initialize has supplied an instrument, these notifications run
 * inside an update action whose behavior comes from what the notified observers ask for; before
 * that, they run directly.
 */
namespace NationalInstruments.InstrumentFramework.Internal
{
	using NationalInstruments.InstrumentFramework.Debug;
	using NationalInstruments.InstrumentFramework.EventTracing;
	using NationalInstruments.InstrumentFramework.Converters;
	using NationalInstruments.InstrumentFramework.Resources;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;

	internal sealed class DeviceManager : IDeviceManager
	{
		/// <summary>
		/// Passes an empty fallback list, so devices the primary factory cannot build are dropped
		/// instead of being stored in the secondary collection.
		/// </summary>
		public DeviceManager(IDriverFactory driverFactory, IEnumerable<IDeviceCreationInformation> preferredDeviceCreationList = null)
			: this(driverFactory, Enumerable.Empty<IDriverFactory>(), preferredDeviceCreationList)
		{
		}

		public DeviceManager(IDriverFactory driverFactory,
			IEnumerable<IDriverFactory> allDriverFactories,
			IEnumerable<IDeviceCreationInformation> preferredDeviceCreationList)
		{
			_driverFactory = driverFactory;
			// Leaves the primary factory out of the fallback list, so a creation record that fails
			// in TryCreateDeviceInformation is not tried against the same factory a second time.
			_otherDriverFactories = allDriverFactories.Where(x => x != driverFactory).ToList();
			// The projection is deferred: PreferredDevices enumerates the caller's sequence again
			// on every access. A null list becomes empty, so the field itself is never null after
			// construction.
			_preferredDeviceNames = preferredDeviceCreationList?.Select(device => new DeviceIdentificationInformation(device)) ?? Enumerable.Empty<DeviceIdentificationInformation>();
		}

		/// <summary>
		/// Each read builds a new list under the lock, so callers get a snapshot that later adds,
		/// renames or removals on other threads do not change.
		/// </summary>
		public IEnumerable<DeviceIdentifier> Devices =>
			GetDevices(di => di.DeviceType == DeviceType.Device).Select(x => x.DeviceIdentifier);

		public IEnumerable<DeviceIdentificationInformation> DeviceIdentificationInformations =>
			GetDeviceIdentificationInfos(di => di.DeviceType == DeviceType.Device);

		public IEnumerable<DeviceIdentifier> LiveDevices =>
			GetDevices(di => di.DeviceType == DeviceType.Device && di.DevicePresence == DevicePresence.Live).Select(devices => devices.DeviceIdentifier);

		public IEnumerable<DeviceIdentificationInformation> LiveDeviceIdentificationInformations =>
			GetDeviceIdentificationInfos(di => di.DeviceType == DeviceType.Device && di.DevicePresence == DevicePresence.Live);

		/// <summary>
		/// Takes every entry in the main collection, whatever its device type, unlike Devices,
		/// which keeps only DeviceType.Device.
		/// </summary>
		public IEnumerable<string> Sources =>
			GetSources(di => true);

		public IEnumerable<SourceIdentificationInformation> SourceIdentificationInformations =>
			GetSourceIdentificationInfos(di => true);

		/// <summary>
		/// Filters on presence only, so live entries of every device type contribute their sources.
		/// </summary>
		public IEnumerable<string> LiveSources =>
			GetSources(di => di.DevicePresence == DevicePresence.Live);

		/// <summary>
		/// Keeps only entries that are both of type Device and live.
		/// </summary>
		public IEnumerable<SourceIdentificationInformation> LiveSourceIdentificationInformations =>
			GetSourceIdentificationInfos(di => di.DeviceType == DeviceType.Device && di.DevicePresence == DevicePresence.Live);

		/// <summary>
		/// Resolves each preferred identification against the main collection and silently skips
		/// any that are not currently known, so the result can be shorter than the preferred list.
		/// </summary>
		public IEnumerable<IDeviceInformation> PreferredDevices
		{
			get
			{
				if (_preferredDeviceNames == null)
				{
					return Enumerable.Empty<IDeviceInformation>();
				}

				var preferredDeviceInfos = new List<IDeviceInformation>();
				foreach(var preferredDeviceName in _preferredDeviceNames)
				{
					if (TryGetDeviceInformation(preferredDeviceName, out var deviceInfo))
					{
						preferredDeviceInfos.Add(deviceInfo);
					}
				}
				return preferredDeviceInfos;
			}
		}

		/// <summary>
		/// Stays null until Initialize is called.
		/// </summary>
		internal IInstrument Instrument
		{
			get
			{
				return _instrument;
			}
		}

		/// <summary>
		/// Copies every entry of the main collection, of any device type, into identification
		/// records while holding the lock.
		/// </summary>
		internal IEnumerable<DeviceIdentificationInformation> AllItems
		{
			get
			{
				lock (_deviceLock)
				{
					return _deviceInformationCollection
						.Select(deviceInfo => new DeviceIdentificationInformation(deviceInfo))
						.ToList();
				}
			}
		}

		/// <summary>
		/// Returns the secondary collection object itself rather than a copy, so reads through it
		/// are not covered by the lock.
		/// </summary>
		internal DeviceInformationCollection OtherDeviceInformationCollection => _otherDeviceInformationCollection;

		/// <summary>
		/// Builds a new strategy object on every access. The offline-tracking strategy is chosen
		/// only when an instrument has been set and its device list supports offline devices;
		/// otherwise a strategy of the null type is returned.
		/// </summary>
		private IDevicePresenceStrategy DevicePresenceStrategy
		{
			get
			{
				if (_instrument != null && _instrument.DeviceListInformation.SupportsOfflineDevices)
				{
					return new MissingOfflineDevicesStrategy(this);
				}

				return new NullDevicePresenceStrategy();
			}
		}

		/// <summary>
		/// Returns a copied list of Device-type entries whose product identifier equals productId;
		/// the list is empty when none match.
		/// </summary>
		public IEnumerable<IDeviceInformation> GetDeviceInfosWithMatchingProductId(ulong productId)
		{
			bool Predicate(IDeviceInformation di) => di.DeviceType == DeviceType.Device && di.ProductIdentifier == productId;
			lock (_deviceLock)
			{
				return _deviceInformationCollection.Where(Predicate).ToList();
			}
		}

		/// <summary>
		/// Collects the entries with a sync domain type other than None that either sit in the
		/// given chassis or are the chassis itself. When none are found, the result is None with
		/// NoneDomain. Otherwise the domain is AllDomain, and the sync types are ORed together; for
		/// example, modules with types X and Y give X | Y.
		/// </summary>
		public SyncDomainInfo ExpandableChassisInfo(string chassis)
		{
			var modules = new List<IDeviceInformation>();
			var aggregateDomainType = SyncDomain.NoneDomain;
			var syncTypes = SyncTypes.None;
			lock (_deviceLock)
			{
				modules = _deviceInformationCollection.Where(di => di.SyncDomain.Type != SyncTypes.None && (di.ChassisOrParentName == chassis || di.Name == chassis)).ToList();
			}

			if (modules.Any())
			{
				aggregateDomainType = SyncDomain.AllDomain;
			}
			else
			{
				return new SyncDomainInfo(syncTypes, aggregateDomainType);
			}

			syncTypes = modules.Select(module => module.SyncDomain.Type).Aggregate((a, b) => a | b);
			return new SyncDomainInfo(syncTypes, aggregateDomainType);
		}

		/// <summary>
		/// Entries created before an instrument exists have no channel collection, so this pass
		/// gives each of their sources the instrument's memento. Entries created later get it in
		/// TryCreateDeviceInformation.
		/// </summary>
		public void Initialize(IInstrument instrument)
		{
			_instrument = instrument;

			lock (_deviceLock)
			{
				foreach (var item in _deviceInformationCollection)
				{
					foreach (var sourceInformation in item.SourceInformation)
					{
						((SourceInformation)sourceInformation).ChannelCollection = _instrument.Memento;
					}
				}
			}
		}

		public void ForEach(Action<IDeviceInformation> action, DeviceType deviceTypes)
		{
			lock (_deviceLock)
			{
				// Uses a bitwise overlap test, so an entry matches if any of its type bits appear
				// in deviceTypes. The action runs while the lock is held, which blocks other
				// threads from changing the list until it returns.
				var filteredList = _deviceInformationCollection.Where(di => (deviceTypes & di.DeviceType) != 0);
				foreach (var deviceInformation in filteredList)
				{
					action.Invoke(deviceInformation);
				}
			}
		}

		public IDeviceInformation FirstOrDefault(DeviceType deviceTypes)
		{
			lock (_deviceLock)
			{
				// Uses HasFlag, so an entry matches only when all of its type bits are in
				// deviceTypes. For example, a mask of Device | Accessory accepts either type.
				return _deviceInformationCollection.FirstOrDefault(di => deviceTypes.HasFlag(di.DeviceType));
			}
		}

		/// <summary>
		/// Gives the same result as GetDeviceInformation(predicate, deviceType): the first entry of
		/// a matching type that satisfies the predicate, or null.
		/// </summary>
		public IDeviceInformation GetDefaultDevice(Func<IDeviceInformation, bool> predicate, DeviceType deviceType)
		{
			return GetDeviceInformation(predicate, deviceType);
		}

		/// <summary>
		/// Only the primary factory is consulted here. On success, and only if an instrument has
		/// been set, each new source gets the instrument's memento as its channel collection. The
		/// out value is null when there is no primary factory.
		/// </summary>
		public bool TryCreateDeviceInformation(IDeviceCreationInformation deviceCreationInformation, out IDeviceInformation deviceInformation)
		{
			deviceInformation = null;
			if (_driverFactory != null &&
				_driverFactory.TryCreateDeviceInformation(this, deviceCreationInformation, out deviceInformation))
			{
				if (_instrument != null)
				{
					foreach (SourceInformation sourceInformation in deviceInformation.SourceInformation)
					{
						sourceInformation.ChannelCollection = _instrument.Memento;
					}
				}
				return true;
			}
			return false;
		}

		public void AddDevices(IEnumerable<IDeviceCreationInformation> deviceCreationInformationList)
		{
			var addedDeviceInformationList = new List<IDeviceInformation>();
			var updatedDeviceInformationList = new List<IDeviceInformation>();
			IEnumerable<IDeviceDiscoveryObserver> observerList;
			foreach (var creationInformation in deviceCreationInformationList)
			{
				// A record the primary factory cannot build is offered to the fallback factories.
				// If one of them builds it, the entry goes into the secondary collection without
				// logging, presence updates or observer notification.
				if (!TryCreateDeviceInformation(creationInformation, out var deviceInformation))
				{
					if (TryCreateDeviceInformationForOtherDevice(creationInformation, out deviceInformation))
					{
						lock (_deviceLock)
						{
							_otherDeviceInformationCollection.Add(deviceInformation);
						}
					}

					continue;
				}

				InstrumentFrameworkEventSource.Log.DeviceAdded(creationInformation);
				var deviceIdentificationInfo = new DeviceIdentificationInformation(creationInformation);
				// The presence strategy sees the new device before it is inserted, and
				// OnUpdateDeviceList runs after insertion. That way OnUpdateDeviceList in this
				// class can resolve the device in the main collection.
				DevicePresenceStrategy.OnAddDevice(deviceIdentificationInfo);
				addedDeviceInformationList.Add(deviceInformation);
				lock (_deviceLock)
				{
					_deviceInformationCollection.Add(deviceInformation);
					// When the new entry is an accessory, its parent is rebuilt so that the parent
					// reflects it. The rebuilt parent is reported to observers as an update.
					UpdateParentDeviceInformation(deviceInformation, out var updatedList);
					updatedDeviceInformationList.AddRange(updatedList);
				}
				DevicePresenceStrategy.OnUpdateDeviceList(deviceIdentificationInfo, deviceIdentificationInfo);
			}

			lock (_deviceLock)
			{
				// Observers are copied under the lock and notified after it is released, so
				// observer callbacks do not run while the lock is held.
				observerList = _deviceDiscoveryObservers.ToList();
			}

			NotifyAddDevice(observerList, addedDeviceInformationList, updatedDeviceInformationList);
		}

		public void RenameDevices(IEnumerable<IDeviceRenameInformation> deviceRenameInformationList)
		{
			var deviceInfoList = new List<IDeviceInformation>();
			var updatedDeviceInfoList = new List<IDeviceInformation>();
			IEnumerable<IDeviceDiscoveryObserver> observerList;
			var oldDeviceIdentifiers = new List<DeviceIdentifier>();
			var newDeviceIdentifiers = new List<DeviceIdentifier>();

			lock (_deviceLock)
			{
				foreach (var renameInformation in deviceRenameInformationList)
				{
					var collection = _deviceInformationCollection;
					// The main collection is searched first, then the secondary one.
					// SingleOrDefault throws if more than one entry in a collection equals the
					// rename record.
					var currentInfo = collection.SingleOrDefault(di => di.Equals(renameInformation));
					if (currentInfo == null)
					{
						collection = _otherDeviceInformationCollection;
						currentInfo = collection.SingleOrDefault(di => di.Equals(renameInformation));
					}
					if (currentInfo != null)
					{
						// Both identifiers keep the server of the existing entry, so only the name
						// changes.
						var oldDeviceIdentifier = new DeviceIdentifier(currentInfo.Name, currentInfo.Server);
						var newDeviceIdentifier = new DeviceIdentifier(renameInformation.NewDeviceName, currentInfo.Server);

						InstrumentFrameworkEventSource.Log.DeviceRenamed(currentInfo.Name, renameInformation.NewDeviceName);

						var oldDeviceIdentificationInfo = new DeviceIdentificationInformation(currentInfo);
						var newDeviceIdentificationInfo = new DeviceIdentificationInformation(renameInformation.NewDeviceName, renameInformation.ProductIdentifier, renameInformation.Server);
						// The strategy sees the new identity before the collection is renamed, and
						// OnUpdateDeviceList runs afterwards with both the old and the new
						// identity.
						DevicePresenceStrategy.OnRenameDevice(newDeviceIdentificationInfo);
						collection.Rename(currentInfo, renameInformation.NewDeviceName);
						DevicePresenceStrategy.OnUpdateDeviceList(oldDeviceIdentificationInfo, newDeviceIdentificationInfo);

						deviceInfoList.Add(currentInfo);
						oldDeviceIdentifiers.Add(oldDeviceIdentifier);
						newDeviceIdentifiers.Add(newDeviceIdentifier);

						// Only children in the same collection as the renamed entry have their
						// parent name changed. Those children are reported to observers as
						// updated.
						var updatedList = UpdateChildrenDeviceInformation(collection, oldDeviceIdentifier.Name, renameInformation.NewDeviceName);
						updatedDeviceInfoList.AddRange(updatedList);
					}
				}

				observerList = _deviceDiscoveryObservers.ToList();
			}

			NotifyRenameDevice(observerList, deviceInfoList, oldDeviceIdentifiers, newDeviceIdentifiers, updatedDeviceInfoList);
		}

		public void RemoveDevices(IEnumerable<IDeviceCreationInformation> deviceCreationInformationList)
		{
			var removedDeviceInformationList = new List<IDeviceInformation>();
			var updatedDeviceInformationList = new List<IDeviceInformation>();
			IEnumerable<IDeviceDiscoveryObserver> observerList;

			lock (_deviceLock)
			{
				foreach (var creationInformation in deviceCreationInformationList)
				{
					// A record found only in the secondary collection is removed without logging,
					// presence handling or notification.
					var deviceInfo = _deviceInformationCollection.SingleOrDefault(di => di.Equals(creationInformation));
					if (deviceInfo == null)
					{
						deviceInfo = _otherDeviceInformationCollection.SingleOrDefault(di => di.Equals(creationInformation));
						if (deviceInfo != null)
						{
							_otherDeviceInformationCollection.Remove(deviceInfo);
						}
						continue;
					}

					InstrumentFrameworkEventSource.Log.DeviceRemoved(deviceInfo.Name);
					_deviceInformationCollection.Remove(deviceInfo);
					removedDeviceInformationList.Add(deviceInfo);

					// Removing an accessory rebuilds its parent from the parent's stored creation
					// record, and the rebuilt parent is reported as updated.
					UpdateParentDeviceInformation(deviceInfo, out var updatedList);
					updatedDeviceInformationList.AddRange(updatedList);
				}

				observerList = _deviceDiscoveryObservers.ToList();
			}

			// The presence strategy receives the removed entries and the copied observer list
			// outside the lock, before observers get their remove callbacks.
			DevicePresenceStrategy.OnRemoveDevices(removedDeviceInformationList, observerList);
			NotifyRemoveDevice(observerList, removedDeviceInformationList, updatedDeviceInformationList);
		}

		public void AddDeviceDiscoveryObserver(IDeviceDiscoveryObserver observer)
		{
			lock (_deviceLock)
			{
				_deviceDiscoveryObservers.Add(observer);
			}
		}

		public void RemoveDeviceDiscoveryObserver(IDeviceDiscoveryObserver observer)
		{
			lock (_deviceLock)
			{
				_deviceDiscoveryObservers.Remove(observer);
			}
		}

		/// <summary>
		/// Searches only the main collection. A device that is not found gives false instead of the
		/// exception thrown by GetDeviceInformation.
		/// </summary>
		public bool TryGetDeviceInformation(DeviceIdentificationInformation deviceIdentificationInformation, out IDeviceInformation deviceInfo)
		{
			return TryGetDeviceInformation(_deviceInformationCollection, deviceIdentificationInformation, out deviceInfo);
		}

		/// <summary>
		/// Throws InstrumentFrameworkException when the name, normalized by
		/// FindDeviceInformationForName, is not in the main collection.
		/// </summary>
		public IDeviceInformation GetDeviceInformation(DeviceIdentificationInformation deviceIdentificationInformation)
		{
			return GetDeviceInformation(_deviceInformationCollection, deviceIdentificationInformation);
		}

		/// <summary>
		/// Identifications that do not resolve are skipped, so the result has at most one entry per
		/// input and keeps input order.
		/// </summary>
		public IEnumerable<IDeviceInformation> GetDeviceInformation(IEnumerable<DeviceIdentificationInformation> deviceIdentificationInformations)
		{
			var devices = new List<IDeviceInformation>();
			lock (_deviceLock)
			{
				foreach (var deviceIdentificationInformation in deviceIdentificationInformations)
				{
					if (_deviceInformationCollection.TryGetDeviceInformationForName(deviceIdentificationInformation, out var deviceInformation))
					{
						devices.Add(deviceInformation);
					}
				}

				return devices.ToList();
			}
		}

		public IDeviceInformation GetDeviceInformation(Func<IDeviceInformation, bool> predicate, DeviceType deviceTypes)
		{
			lock (_deviceLock)
			{
				// Narrows by HasFlag on device type first, then returns the first entry the
				// predicate accepts, or null.
				return _deviceInformationCollection.Where(di => deviceTypes.HasFlag(di.DeviceType)).FirstOrDefault(predicate);
			}
		}

		/// <summary>
		/// DeviceInformationForSource logs the miss; this method then turns the null result into an
		/// InstrumentFrameworkException naming the source.
		/// </summary>
		public IDeviceInformation GetDeviceInformationForSource(SourceIdentificationInformation sourceIdentificationInformation)
		{
			var deviceInformation = DeviceInformationForSource(sourceIdentificationInformation);
			if (deviceInformation == null)
			{
				throw new InstrumentFrameworkException(String.Format(CultureInfo.CurrentCulture, Strings.ChannelNotFoundFormat, sourceIdentificationInformation.Source));
			}

			return deviceInformation;
		}

		public IDeviceCapabilities GetDeviceCapabilities(DeviceIdentificationInformation deviceIdentificationInformation)
		{
			var deviceInformation = FindDeviceInformationForName(_deviceInformationCollection, deviceIdentificationInformation);
			if (deviceInformation == null)
			{
				throw new InstrumentFrameworkException(String.Format(CultureInfo.CurrentCulture, Strings.DeviceNotFoundFormat, deviceIdentificationInformation.Name));
			}

			return deviceInformation.DeviceCapabilities;
		}

		/// <summary>
		/// Looks up the source's own entry first, then the device that owns it. If either lookup
		/// fails, both names are set to Strings.NotPresent. When the device exists but has no
		/// accessory in the source's slot, the accessory name is Strings.None.
		/// </summary>
		public void GetModelNamesForSource(SourceIdentificationInformation sourceIdentificationInformation, out string deviceModelName, out string accessoryModelName)
		{
			lock(_deviceLock)
			{
				var sourceInformation = _deviceInformationCollection
					.SelectMany(info => info.SourceInformation)
					.FirstOrDefault(sourceInfo => sourceIdentificationInformation.Source.Equals(sourceInfo.Source));

				if (sourceInformation == null)
				{
					deviceModelName = Strings.NotPresent;
					accessoryModelName = Strings.NotPresent;
					return;
				}

				var deviceInformation = _deviceInformationCollection
					.FirstOrDefault(info => info.SourceInformation.Contains(sourceInformation));

				if (deviceInformation == null)
				{
					deviceModelName = Strings.NotPresent;
					accessoryModelName = Strings.NotPresent;
					return;
				}

				var deviceCapabilities = deviceInformation.DeviceCapabilities;
				var accessoryCapabilities = GetAccessoryCapabilities(deviceCapabilities, sourceIdentificationInformation);

				deviceModelName = deviceCapabilities.ProductName;
				accessoryModelName = accessoryCapabilities != null ? accessoryCapabilities.ProductName : Strings.None;
			}
		}

		/// <summary>
		/// Uses the accessory's capabilities when an accessory sits in the source's slot, and the
		/// module's capabilities otherwise. An unknown source throws through
		/// GetDeviceCapabilitiesForSource.
		/// </summary>
		public IHelpSource GetPinoutHelpSourceForChannelSource(SourceIdentificationInformation sourceIdentificationInformation)
		{
			lock (_deviceLock)
			{
				var expandableModuleCapabilities = GetDeviceCapabilitiesForSource(sourceIdentificationInformation);
				var accessoryCapabilities = GetAccessoryCapabilities(expandableModuleCapabilities, sourceIdentificationInformation);
				var deviceCapabilities = accessoryCapabilities ?? expandableModuleCapabilities;

				return deviceCapabilities.GetPinoutHelpSourceForChannelSource(sourceIdentificationInformation);
			}
		}

		public IDeviceCapabilities GetDeviceCapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation)
		{
			var deviceInformation = DeviceInformationForSource(sourceIdentificationInformation);
			if (deviceInformation == null)
			{
				throw new InstrumentFrameworkException(String.Format(CultureInfo.CurrentCulture, Strings.ChannelNotFoundFormat, sourceIdentificationInformation.Source));
			}

			return deviceInformation.DeviceCapabilities;
		}

		/// <summary>
		/// Returns false with null capabilities instead of throwing when no device owns the source.
		/// </summary>
		public bool TryGetDeviceCapabilitiesForSource(SourceIdentificationInformation sourceIdentificationInformation, out IDeviceCapabilities capabilities)
		{
			capabilities = null;
			var deviceInformation = DeviceInformationForSource(sourceIdentificationInformation);
			if (deviceInformation == null)
			{
				return false;
			}

			capabilities = deviceInformation.DeviceCapabilities;
			return true;
		}

		/// <summary>
		/// Keeps the lock across both lookups, so the device cannot be removed between finding it
		/// and reading its source capabilities. First throws if no source on that device matches.
		/// </summary>
		public ISourceCapabilities GetSourceCapabilities(SourceIdentificationInformation sourceIdentificationInformation)
		{
			ISourceCapabilities sourceCapabilities;
			lock (_deviceLock)
			{
				var deviceInformation = DeviceInformationForSource(sourceIdentificationInformation);
				if (deviceInformation == null)
				{
					throw new InstrumentFrameworkException(String.Format(CultureInfo.CurrentCulture, Strings.ChannelNotFoundFormat, sourceIdentificationInformation.Source));
				}

				sourceCapabilities = deviceInformation.SourceInformation.First(si => si.Source.Equals(sourceIdentificationInformation.Source)).SourceCapabilities;
			}

			return sourceCapabilities;
		}

		public IEnumerable<string> GetAvailableCompatibleDevices(IEnumerable<SourceIdentificationInformation> activeSourceIdentificationInformations)
		{
			return GetAvailableCompatibleDeviceInformations(activeSourceIdentificationInformations, false).Select(di => di.Name);
		}

		/// <summary>
		/// The Any check is needed because Aggregate without a seed throws on an empty sequence.
		/// Union then merges the source names of all devices and drops duplicates.
		/// </summary>
		public IEnumerable<string> GetAvailableCompatibleSources(IEnumerable<SourceIdentificationInformation> activeSourceIdentificationInformations, bool returnAllSourcesForSingleChannel)
		{
			var deviceInformationCollection = GetAvailableCompatibleDeviceInformations(activeSourceIdentificationInformations, returnAllSourcesForSingleChannel);

			if (!deviceInformationCollection.Any())
			{
				return Enumerable.Empty<string>();
			}

			return deviceInformationCollection
				.Select(di => di.SourceInformation.Select(si => si.Source))
				.Aggregate(Enumerable.Union);
		}

		/// <summary>
		/// Delete the cached value for the devicename in the relinked module and 
		/// and update each channel source with the new name assigned to the module
		/// which was determined by the GUI
		/// create a new DeviceIdentificationInfo with new name for the specified
		/// device. This will trigger an update in DeviceFoundAny and DeviceLost
		/// to classify the devices as DeviceFoundNow (device has been plugged back
		/// in) or deviceLost.
		/// </summary>
		/// <param name="devicePairs">Tuple of old and new devicename relink pairs. </param>
		public void RelinkDevices(IEnumerable<(DeviceIdentifier oldDeviceIdentifier, DeviceIdentifier newDeviceIdentifier)> devicePairs)
		{
			foreach (var (oldDeviceIdentifier, newDeviceIdentifier) in devicePairs)
			{
				// Ensure list of online devices has an entry for the device that is being
				// relinked.
				_ = Devices.First(x => oldDeviceIdentifier == x);

				// Requires Initialize to have run. Takes the product identifier from the first
				// channel in the instrument's memento whose source names the new device; First
				// throws if no channel does.
				var productIdentifier = (ulong)_instrument.Memento.Channels
					.Where(channel => channel.Source.CurrentValue.GetDeviceNameFromChannelSource() == newDeviceIdentifier.Name)
					.First().ProductIdentifier.CurrentValue;

				var oldDeviceIdentificationInfo = new DeviceIdentificationInformation(oldDeviceIdentifier, productIdentifier);
				DevicePresenceStrategy.OnRelinkDevice(oldDeviceIdentificationInfo);
			}
		}

		/// <summary>
		/// Identify the devices that couldn't be found when a channel was removed.
		/// </summary>
		/// <param name="channelsToRemove">A list of channels to remove.</param>
		public void RemoveChannels(IEnumerable<IChannel> channelsToRemove)
		{
			DevicePresenceStrategy.OnRemoveChannels(channelsToRemove);
		}

		/// <summary>
		/// Updates the instrument's device list only when the new identity resolves in the main
		/// collection. It passes on the rename and the entry's current presence.
		/// </summary>
		public void OnUpdateDeviceList(DeviceIdentificationInformation oldDeviceIdentificationInfo, DeviceIdentificationInformation newDeviceIdentificationInfo)
		{
			if (TryGetDeviceInformation(newDeviceIdentificationInfo, out var deviceInformation))
			{
				Instrument.DeviceListInformation.UpdateDeviceName(oldDeviceIdentificationInfo, newDeviceIdentificationInfo);
				Instrument.DeviceListInformation.UpdateDevicePresenceForDevice(newDeviceIdentificationInfo, deviceInformation.DevicePresence);
			}
		}

		/// <summary>
		/// The Where is deferred, so the filter runs again each time the result is enumerated: here
		/// through Any, again when choosing an update behavior, and again inside the notify
		/// callbacks.
		/// </summary>
		internal static bool TryGetObserversRequiringNotification(IEnumerable<IDeviceDiscoveryObserver> observerList, IEnumerable<DeviceIdentifier> devices, out IEnumerable<IDeviceDiscoveryObserver> observersRequiringNotificationList)
		{
			observersRequiringNotificationList = observerList.Where(o => o.NotificationFilter.ShouldNotify(devices) && DoServersMatch(o, devices));
			return observersRequiringNotificationList.Any();
		}

		internal void NotifyMonitorModeChangeIfNeeded()
		{
			// When the instrument is not in standalone mode, an instrument that implements
			// IMonitorModeChangeObserver is told that the mode is now Manual.
			if (!_instrument.Memento.MonitorMode.CurrentValue.IsStandaloneMode(_instrument.Memento.DebugStatus.CurrentValue))
			{
				(_instrument as IMonitorModeChangeObserver)?.OnMonitorModeChanged(this, MonitorMode.Manual);
			}
		}

		/// <summary>
		/// Tries the main collection first and falls back to the secondary one only if nothing was
		/// removed there.
		/// </summary>
		internal void RemoveOfflineDevice(DeviceIdentificationInformation deviceIdentificationInformation)
		{
			if (!TryRemoveOffilineDevices(_deviceInformationCollection, deviceIdentificationInformation))
			{
				TryRemoveOffilineDevices(_otherDeviceInformationCollection, deviceIdentificationInformation);
			}
		}

		private bool TryRemoveOffilineDevices(DeviceInformationCollection deviceInformationCollection, DeviceIdentificationInformation deviceIdentificationInformation)
		{
			var isRemoved = false;
			lock (_deviceLock)
			{
				// Removes the entry only when it exists and its presence is anything other than
				// Live, so a live device is left in place.
				if (TryGetDeviceInformation(deviceInformationCollection, deviceIdentificationInformation, out var deviceInformation)
					&& deviceInformation.DevicePresence != DevicePresence.Live)
				{
					deviceInformationCollection.Remove(deviceInformation);
					isRemoved = true;
				}
			}

			return isRemoved;
		}

		/// <summary>
		/// Uses the exception from GetDeviceInformation as its not-found signal.
		/// </summary>
		private bool TryGetDeviceInformation(DeviceInformationCollection deviceInformationCollection, DeviceIdentificationInformation deviceIdentificationInformation, out IDeviceInformation deviceInfo)
		{
			try
			{
				deviceInfo = GetDeviceInformation(deviceInformationCollection, deviceIdentificationInformation);
				return true;
			}
			catch (InstrumentFrameworkException)
			{
				deviceInfo = null;
				return false;
			}
		}

		private IDeviceInformation GetDeviceInformation(DeviceInformationCollection deviceInformationCollection, DeviceIdentificationInformation deviceIdentificationInformation)
		{
			var deviceInformation = FindDeviceInformationForName(deviceInformationCollection, deviceIdentificationInformation);
			if (deviceInformation == null)
			{
				throw new InstrumentFrameworkException(String.Format(CultureInfo.CurrentCulture, Strings.DeviceNotFoundFormat, deviceIdentificationInformation.Name));
			}

			return deviceInformation;
		}

		/// <summary>
		/// An observer that is not a BaseInstrumentMemento never passes. Otherwise it passes when
		/// at least one involved device is on the same server as the observer.
		/// </summary>
		private static bool DoServersMatch(IDeviceDiscoveryObserver observer, IEnumerable<DeviceIdentifier> devices)
		{
			return observer is BaseInstrumentMemento baseInstrument
			&& devices.Any(d => d.Server == baseInstrument.Server.CurrentValue);
		}

		/// <summary>
		/// The callers only reach this with a non-empty observer list, so the All checks are not
		/// true merely because the list is empty. If every observer allows an immediate update or
		/// every observer allows update-then-resume, that choice wins. Otherwise the default is
		/// ClearAndUpdateThenResume, which is replaced by UpdateThenReinitialize if any observer
		/// asks for it. UpdateThenStop is then ORed in if any observer asks for that; for example,
		/// one observer of each kind gives UpdateThenReinitialize | UpdateThenStop.
		/// </summary>
		private static UpdateBehavior GetUpdateBehaviorForNotifyingDeviceDiscoveryObservers(IEnumerable<IDeviceDiscoveryObserver> observerList, IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent)
		{
			if (observerList.All(observer => DeviceDiscoveryNotificationFilter.UpdateImmediatelyPredicate(observer, devicesInvolvedInDiscoveryEvent)))
			{
				return UpdateBehavior.UpdateImmediately;
			}

			if (observerList.All(observer => DeviceDiscoveryNotificationFilter.UpdateThenResumePredicate(observer, devicesInvolvedInDiscoveryEvent)))
			{
				return UpdateBehavior.UpdateThenResume;
			}

			var updateBehavior = UpdateBehavior.ClearAndUpdateThenResume;
			if (observerList.Any(observer => DeviceDiscoveryNotificationFilter.UpdateThenReinitializePredicate(observer, devicesInvolvedInDiscoveryEvent)))
			{
				updateBehavior = UpdateBehavior.UpdateThenReinitialize;
			}

			if (observerList.Any(observer => DeviceDiscoveryNotificationFilter.UpdateThenStopPredicate(observer, devicesInvolvedInDiscoveryEvent)))
			{
				updateBehavior |= UpdateBehavior.UpdateThenStop;
			}

			return updateBehavior;
		}

		/// <summary>
		/// Finds the source, then looks for an accessory entry whose parent name equals the device
		/// name and whose parent slot equals the source's slot number. It returns null when either
		/// the source or the accessory is missing.
		/// </summary>
		private IDeviceCapabilities GetAccessoryCapabilities(IDeviceCapabilities deviceCapabilities, SourceIdentificationInformation sourceIdentificationInformation)
		{
			lock (_deviceLock)
			{
				var sourceInformation = _deviceInformationCollection
					.SelectMany(info => info.SourceInformation)
					.FirstOrDefault(sourceInfo => sourceIdentificationInformation.Source.Equals(sourceInfo.Source));
				if (sourceInformation == null)
				{
					return null;
				}

				var chassisName = deviceCapabilities.DeviceName;
				var slotNumber = sourceInformation.SourceCapabilities.SlotNumber;

				bool Predicate(IDeviceInformation info)
				{
					return info.ChassisOrParentName == chassisName && info.DeviceCapabilities.ChassisOrParentSlot == slotNumber;
				}

				return GetDeviceInformation(Predicate, DeviceType.Accessory)?.DeviceCapabilities;
			}
		}

		private void NotifyAddDevice(IEnumerable<IDeviceDiscoveryObserver> observerList, IEnumerable<IDeviceInformation> discoveredDeviceInformationList, IEnumerable<IDeviceInformation> updatedDeviceInformationList)
		{
			// The identifiers used to filter observers come only from added entries, not from
			// rebuilt parents.
			var deviceIdentifiers = discoveredDeviceInformationList.Select(x => x.DeviceIdentifier);
			if (!TryGetObserversRequiringNotification(observerList, deviceIdentifiers, out var observersRequiringNotificationList))
			{
				return;
			}

			void Notify()
			{
				foreach (var observer in observersRequiringNotificationList)
				{
					foreach (var deviceInformation in discoveredDeviceInformationList)
					{
						observer.OnAddDevice(this, deviceInformation);
					}
					foreach (var deviceInformation in updatedDeviceInformationList)
					{
						observer.OnUpdateDevice(this, deviceInformation);
					}
				}

				NotifyMonitorModeChangeIfNeeded();
			}

			// With an instrument, the callbacks are wrapped in an UpdateAction and handed to the
			// instrument to run with the chosen update behavior. Without one, they run directly on
			// this thread.
			if (_instrument != null)
			{
				UpdateBehavior updateBehavior = GetUpdateBehaviorForNotifyingDeviceDiscoveryObservers(observersRequiringNotificationList, deviceIdentifiers);
				var updateAction = new UpdateAction(Notify, updateBehavior);
				_instrument.UpdateHardwareWithAction(updateAction);
			}
			else
			{
				Notify();
			}
		}

		private void NotifyRenameDevice(IEnumerable<IDeviceDiscoveryObserver> observerList, IEnumerable<IDeviceInformation> renamedDeviceInformationList, IEnumerable<DeviceIdentifier> oldDeviceIdentifiers, IEnumerable<DeviceIdentifier> newDeviceIdentifiers, IEnumerable<IDeviceInformation> updatedDeviceInformationList)
		{
			// Old and new identifiers are both included, so an observer that cares about either
			// name is notified.
			var deviceIdentifiers = oldDeviceIdentifiers.Concat(newDeviceIdentifiers);
			if (!TryGetObserversRequiringNotification(observerList, deviceIdentifiers, out var observersRequiringNotificationList))
			{
				return;
			}

			void Notify()
			{
				foreach (var observer in observersRequiringNotificationList)
				{
					// The three enumerators advance together, pairing each renamed entry with its
					// old and new name. RenameDevices fills the three lists together, so they have
					// the same length.
					using (var deviceInfoEnumerator = renamedDeviceInformationList.GetEnumerator())
					using (var oldDevicesEnumerator = oldDeviceIdentifiers.GetEnumerator())
					using (var newDevicesEnumerator = newDeviceIdentifiers.GetEnumerator())
					{
						while (deviceInfoEnumerator.MoveNext() && oldDevicesEnumerator.MoveNext() && newDevicesEnumerator.MoveNext())
						{
							observer.OnRenameDevice(this, deviceInfoEnumerator.Current, oldDevicesEnumerator.Current.Name, newDevicesEnumerator.Current.Name);
						}
					}
					foreach (var deviceInformation in updatedDeviceInformationList)
					{
						observer.OnUpdateDevice(this, deviceInformation);
					}
				}

				// Runs after every observer has been told about the rename. It throws when the
				// instrument is not in standalone mode, and the message names only the first
				// renamed pair.
				ThrowExceptionOnDeviceRenameDuringDebugMode(oldDeviceIdentifiers.First().Name, newDeviceIdentifiers.First().Name);
			}

			if (_instrument != null)
			{
				UpdateBehavior updateBehavior = GetUpdateBehaviorForNotifyingDeviceDiscoveryObservers(observersRequiringNotificationList, deviceIdentifiers);
				var updateAction = new UpdateAction(Notify, updateBehavior);
				_instrument.UpdateHardwareWithAction(updateAction);
			}
			else
			{
				Notify();
			}
		}

		private void NotifyRemoveDevice(IEnumerable<IDeviceDiscoveryObserver> observerList, IEnumerable<IDeviceInformation> removedDeviceInformationList, IEnumerable<IDeviceInformation> updatedDeviceInformationList)
		{
			var deviceIdentifiers = removedDeviceInformationList.Select(item => item.DeviceIdentifier);
			if (!TryGetObserversRequiringNotification(observerList, deviceIdentifiers, out var observersRequiringNotificationList))
			{
				return;
			}

			void Notify()
			{
				foreach (var observer in observersRequiringNotificationList)
				{
					foreach (var deviceInformation in removedDeviceInformationList)
					{
						observer.OnRemoveDevice(this, deviceInformation);
					}
					foreach (var deviceInformation in updatedDeviceInformationList)
					{
						observer.OnUpdateDevice(this, deviceInformation);
					}
				}
			}

			if (_instrument != null)
			{
				UpdateBehavior updateBehavior = GetUpdateBehaviorForNotifyingDeviceDiscoveryObservers(observersRequiringNotificationList, deviceIdentifiers);
				var updateAction = new UpdateAction(Notify, updateBehavior);
				_instrument.UpdateHardwareWithAction(updateAction);
			}
			else
			{
				Notify();
			}
		}

		/// <summary>
		/// Returns null and writes a trace event when no entry in the main collection owns the
		/// source; callers decide whether that is an error.
		/// </summary>
		private IDeviceInformation DeviceInformationForSource(SourceIdentificationInformation sourceIdentificationInformation)
		{
			lock (_deviceLock)
			{
				if (!_deviceInformationCollection.TryGetDeviceInformationForSource(sourceIdentificationInformation, out var deviceInformation))
				{
					InstrumentFrameworkEventSource.Log.FailedToFindDeviceInfoForSource(sourceIdentificationInformation.Source);
				}
				return deviceInformation;
			}
		}

		private IDeviceInformation FindDeviceInformationForName(DeviceInformationCollection deviceInformationCollection, DeviceIdentificationInformation deviceIdentificationInformation)
		{
			// Normalize the provided device identification information to ensure that it is storing it's slot-less name.
			var sanitizedDeviceIdentificationInformation = deviceIdentificationInformation with
			{
				Name = ChannelExpansionUtility.GetFirstDeviceFromResourceName(deviceIdentificationInformation.Name)
			};

			lock (_deviceLock)
			{
				if (!deviceInformationCollection.TryGetDeviceInformationForName(sanitizedDeviceIdentificationInformation, out var deviceInformation))
				{
					// The trace event records the name as given, not the normalized one used for
					// the search.
					InstrumentFrameworkEventSource.Log.FailedToFindDeviceInfoForDeviceName(deviceIdentificationInformation.Name);
				}
				return deviceInformation;
			}
		}

		/// <summary>
		/// Does nothing for entries other than accessories or when no parent with that name exists
		/// in the main collection. Otherwise it builds a fresh parent entry from the old parent's
		/// creation record and swaps it in. If building fails, the old parent stays and nothing is
		/// reported.
		/// </summary>
		private void UpdateParentDeviceInformation(IDeviceInformation childDeviceInformation, out IEnumerable<IDeviceInformation> updatedDeviceInformationList)
		{
			updatedDeviceInformationList = Enumerable.Empty<IDeviceInformation>();
			if (childDeviceInformation.DeviceType != DeviceType.Accessory)
			{
				return;
			}

			var parentDeviceName = childDeviceInformation.ChassisOrParentName;
			IDeviceInformation deviceInformation;
			lock (_deviceLock)
			{
				if (!(_deviceInformationCollection.FirstOrDefault(di => di.Name.Equals(parentDeviceName)) is DeviceInformation parentInformation))
				{
					return;
				}

				var creationInformation = parentInformation.DeviceCreationInformation;
				if (!TryCreateDeviceInformation(creationInformation, out deviceInformation))
				{
					return;
				}

				_deviceInformationCollection.Remove(parentInformation);
				_deviceInformationCollection.Add(deviceInformation);
			}

			updatedDeviceInformationList = new IDeviceInformation[] { deviceInformation };
		}

		/// <summary>
		/// Changes the parent name only on direct children. It returns those same children so they
		/// can be reported as updated.
		/// </summary>
		private static IEnumerable<IDeviceInformation> UpdateChildrenDeviceInformation(DeviceInformationCollection deviceInformationCollection, string oldDeviceName, string newDeviceName)
		{
			var devices = deviceInformationCollection.Where(di => di.ChassisOrParentName.Equals(oldDeviceName)).ToList();

			foreach (var device in devices)
			{
				((DeviceInformation)device).ChassisOrParentName = newDeviceName;
			}

			return devices;
		}

		private IEnumerable<IDeviceInformation> GetAvailableCompatibleDeviceInformations(IEnumerable<SourceIdentificationInformation> activeSourceIdentificationInformations, bool returnAllDevicesForSingleChannel)
		{
			// Count() enumerates the active sources once just to test for exactly one.
			bool IsRequestForAllSourcesOfASingleChannel() => returnAllDevicesForSingleChannel && activeSourceIdentificationInformations.Count() == 1;

			if (IsRequestForAllSourcesOfASingleChannel())
			{
				// For a single active source with the flag set, every Device-type entry is
				// returned, with no compatibility check.
				return GetDeviceInformation(DeviceIdentificationInformations);
			}

			lock (_deviceLock)
			{
				var enabledDevices = new HashSet<IDeviceInformation>();
				// The Select is run for its side effect of filling the set, and ToList forces it.
				// Sources with no owning device are skipped, and the set keeps each owning device
				// once.
				_ = activeSourceIdentificationInformations.Select(DeviceInformationForSource)
					.Where(di => di != null)
					.Select(di => enabledDevices.Add(di))
					.ToList();

				var compatibleDeviceInformations = new List<IDeviceInformation>();
				if (enabledDevices.Any())
				{
					foreach (var enabledDevice in enabledDevices)
					{
						bool DeviceCompatibilityFilter(IDeviceInformation di) => enabledDevice.DeviceCapabilities.IsDeviceCompatible(di.Name);
						// A device is added once for each enabled device that accepts it, so the
						// list can repeat entries. When no active source resolves, the whole main
						// collection is returned, with every device type.
						compatibleDeviceInformations.AddRange(_deviceInformationCollection.Where(DeviceCompatibilityFilter).ToList());
					}
				}
				else
				{
					compatibleDeviceInformations = _deviceInformationCollection.ToList();
				}

				return compatibleDeviceInformations;
			}
		}

		private List<IDeviceInformation> GetDevices(Func<IDeviceInformation, bool> predicate)
		{
			lock (_deviceLock)
			{
				return _deviceInformationCollection.Where(predicate).ToList();
			}
		}

		private List<DeviceIdentificationInformation> GetDeviceIdentificationInfos(Func<IDeviceInformation, bool> predicate)
		{
			lock (_deviceLock)
			{
				// This line is necessary to avoid a "Collection was modified; enumeration operation may not execute"
				// exception which could occur when the device was added, removed, or renamed from another thread.
				var devicesInSourceCollection = _deviceInformationCollection.Where(predicate);

				var deviceInfoList = new List<DeviceIdentificationInformation>();

				foreach (var device in devicesInSourceCollection)
				{
					deviceInfoList.Add(new DeviceIdentificationInformation(device));
				}

				return deviceInfoList;
			}
		}

		/// <summary>
		/// Flattens the source names of the matching devices in collection order into a list built
		/// under the lock.
		/// </summary>
		private List<string> GetSources(Func<IDeviceInformation, bool> predicate)
		{
			var sources = new List<string>();
			lock (_deviceLock)
			{
				foreach (var device in _deviceInformationCollection.Where(predicate))
				{
					sources.AddRange(device.SourceInformation.Select(item => item.Source));
				}
				return sources;
			}
		}

		private List<SourceIdentificationInformation> GetSourceIdentificationInfos(Func<IDeviceInformation, bool> predicate)
		{
			lock (_deviceLock)
			{
				// This line is necessary to avoid a "Collection was modified; enumeration operation may not execute"
				// exception which could occur when the device was added, removed, or renamed from another thread.
				var devicesInSourceCollection = _deviceInformationCollection.Where(predicate);

				var sourceIdentificationInformation = new List<SourceIdentificationInformation>();

				foreach (var device in devicesInSourceCollection)
				{
					foreach (var sourceInformation in device.SourceInformation)
					{
						// Each source is tagged with its owning device's product identifier and
						// server.
						sourceIdentificationInformation.Add(new SourceIdentificationInformation(sourceInformation.Source, device.ProductIdentifier, device.Server));
					}
				}

				return sourceIdentificationInformation;
			}
		}

		private void ThrowExceptionOnDeviceRenameDuringDebugMode(string oldDeviceName, string newDeviceName)
		{
			if (!_instrument.Memento.MonitorMode.CurrentValue.IsStandaloneMode(_instrument.Memento.DebugStatus.CurrentValue))
			{
				throw new InstrumentFrameworkException(String.Format(CultureInfo.CurrentCulture, Strings.DeviceRenamedDuringDebugModeFormat, oldDeviceName, newDeviceName));
			}
		}

		/// <summary>
		/// Main store of entries built by the primary factory; this and the next two fields are
		/// read and changed only under _deviceLock.
		/// </summary>
		private readonly DeviceInformationCollection _deviceInformationCollection = new DeviceInformationCollection();
		/// <summary>
		/// Holds entries built only by fallback factories; rename, remove and offline removal
		/// search it, while the public device and source lists do not.
		/// </summary>
		private readonly DeviceInformationCollection _otherDeviceInformationCollection = new DeviceInformationCollection();
		/// <summary>
		/// Observers registered for discovery events; RenameDevices, AddDevices and RemoveDevices
		/// copy it under the lock before notifying.
		/// </summary>
		private readonly IList<IDeviceDiscoveryObserver> _deviceDiscoveryObservers = new List<IDeviceDiscoveryObserver>();
		private readonly IDriverFactory _driverFactory;
		/// <summary>
		/// Fallback factories, tried in order after the primary one fails.
		/// </summary>
		private readonly IEnumerable<IDriverFactory> _otherDriverFactories;
		private readonly IEnumerable<DeviceIdentificationInformation> _preferredDeviceNames;
		/// <summary>
		/// Stays null until Initialize is called; many paths branch on it, and the memento and
		/// monitor-mode paths read it.
		/// </summary>
		private IInstrument _instrument;
		/// <summary>
		/// Guards the two collections and the observer list. Monitor locks are reentrant, so nested
		/// locking from UpdateParentDeviceInformation or GetAccessoryCapabilities on the same
		/// thread does not deadlock.
		/// </summary>
		private readonly object _deviceLock = new object();

		/// <summary>
		/// The first fallback factory that succeeds supplies the entry; later ones are not asked.
		/// </summary>
		private bool TryCreateDeviceInformationForOtherDevice(IDeviceCreationInformation deviceCreationInformation, out IDeviceInformation deviceInformation)
		{
			deviceInformation = null;
			foreach (var factory in _otherDriverFactories)
			{
				if (factory.TryCreateDeviceInformation(this, deviceCreationInformation, out deviceInformation))
				{
					return true;
				}
			}
			return false;
		}
	}
}
