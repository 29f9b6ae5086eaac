using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class for getting/setting and saving/loading device list.
    /// </summary>
    public sealed class DeviceListInformation
    {
        private readonly DeviceListLexicon _lexicon = new DeviceListLexicon();
        private readonly bool _supportsOfflineDevices;
        private readonly IDeviceManager _deviceManager;
        private JObject _deviceListJsonObject;

        /// <summary>
        /// DeviceListInformation constructor.
        /// </summary>
        /// <param name="deviceManager">A device manager to get current device information with like product id.</param>
        /// <param name="deviceListJsonString">Device list json string.</param>
        /// <param name="supportsOfflineDevices">Whether or not the module should use the offline device concept.</param>
        public DeviceListInformation(IDeviceManager deviceManager, string deviceListJsonString, bool supportsOfflineDevices)
        {
            _deviceManager = deviceManager;

            _supportsOfflineDevices = supportsOfflineDevices;

            // The parsed object is kept even when offline devices are unsupported; JsonString then
            // returns it without the default properties added below.
            _deviceListJsonObject = BaseLexicon.ParseJson(deviceListJsonString);

            if (_supportsOfflineDevices)
            {
                int formatVersion = _lexicon.GetFormatVersionFromJson(_deviceListJsonObject);

                // A file written by a newer format than this lexicon understands is rejected
                // rather than read, so its entries are not rewritten in a shape the newer format
                // may not expect.
                if (formatVersion > _lexicon.Version)
                {
                    throw new MinimumApplicationVersionException();
                }

                // If we are unable to read/write format version, application version, or devices, populate default values
                if (!_deviceListJsonObject.IsPropertyPresent(_lexicon.FormatVersion) || !_deviceListJsonObject.IsPropertyPresent(_lexicon.Devices) || !_deviceListJsonObject.IsPropertyPresent(_lexicon.ApplicationFormatVersion))
                {
                    // If any one of the three properties is missing, all three are reset, which
                    // discards an existing device array; this keeps later casts of Devices to
                    // JArray valid.
                    _deviceListJsonObject[_lexicon.FormatVersion] = _lexicon.Version;
                    _deviceListJsonObject[_lexicon.ApplicationFormatVersion] = _lexicon.ApplicationVersion;
                    _deviceListJsonObject[_lexicon.Devices] = new JArray();
                }
            }
        }

        /// <summary>
        /// String representation of json object.
        /// </summary>
        public string JsonString => _deviceListJsonObject.ToString(Newtonsoft.Json.Formatting.None);

        /// <summary>
        /// Whether or not the module should use the offline device concept..
        /// </summary>
        public bool SupportsOfflineDevices => _supportsOfflineDevices;

        /// <summary>
        /// Gets device identifiers for device list.
        /// </summary>
        public IEnumerable<DeviceIdentifier> DeviceIdentifiers
        {
            get
            {
                // With offline devices unsupported the stored list is ignored entirely, so every
                // query built on this yields empty results.
                if (!_deviceListJsonObject.IsPropertyPresent(_lexicon.Devices) || !_supportsOfflineDevices)
                {
                    return Enumerable.Empty<DeviceIdentifier>();
                }

                List<DeviceIdentifier> devices = new List<DeviceIdentifier>();
                // Each element is cast to JObject, so a non-object entry in the array throws here;
                // objects without a device name are skipped instead.
                foreach (JObject jsonDevice in _deviceListJsonObject[_lexicon.Devices])
                {
                    if (jsonDevice.IsPropertyPresent(_lexicon.DeviceName))
                    {
                        string deviceName = jsonDevice[_lexicon.DeviceName].ToString();
                        GrpcDeviceServerIdentifier rootServer = GrpcDeviceServerIdentifier.FromJson(jsonDevice);
                        devices.Add(new DeviceIdentifier(deviceName, rootServer));
                    }
                }

                return devices;
            }
        }

        /// <summary>
        /// Gets servers for the devices in the device list.
        /// </summary>
        public IEnumerable<GrpcDeviceServerIdentifier> GetServersForDevices()
        {
            // The hash set removes duplicates, so several devices on one server yield that server
            // once.
            return DeviceIdentifiers.Select(deviceId => deviceId.Server).ToHashSet();
        }

        /// <summary>
        /// Gets DeviceIdentification info for devices.
        /// </summary>
        public IEnumerable<DeviceIdentificationInformation> DeviceIdentificationInformations
        {
            get
            {
                // DeviceIdentifiers rebuilds the list from JSON on every read; this property reads
                // it twice and then looks up each device again.
                if (!DeviceIdentifiers.Any())
                {
                    return Enumerable.Empty<DeviceIdentificationInformation>();
                }

                List<DeviceIdentificationInformation> devicesIdInfo = new List<DeviceIdentificationInformation>();
                foreach (DeviceIdentifier deviceId in DeviceIdentifiers)
                {
                    ulong productId = GetProductIdentifierForDevice(deviceId);
                    DeviceIdentificationInformation deviceIdInfo = new DeviceIdentificationInformation(deviceId, productId);
                    devicesIdInfo.Add(deviceIdInfo);
                }

                return devicesIdInfo.ToList();
            }
        }

        /// <summary>
        /// Indicates if any devices in the device list are in demo mode.
        /// </summary>
        public bool AnyDevicesInDemoMode
        {
            get
            {
                if (!DeviceIdentifiers.Any())
                {
                    return false;
                }

                // A device is counted as demo mode only from its saved presence string, not from
                // the device manager.
                return DeviceIdentifiers.Any(device => GetDevicePresenceForDevice(device) == DevicePresence.DemoMode);
            }
        }

        /// <summary>
        /// Indicates if any devices in the device list are missing from local host.
        /// </summary>
        public bool AnyDevicesMissing
        {
            get
            {
                if (!DeviceIdentifiers.Any())
                {
                    return false;
                }

                return DeviceIdentifiers.Any(device => GetDevicePresenceForDevice(device) == DevicePresence.Missing);
            }
        }

        /// <summary>
        /// Add single device to device list.
        /// </summary>
        public void AddDevice(DeviceIdentificationInformation deviceIdentificationInformation)
        {
            if (!_supportsOfflineDevices)
            {
                return;
            }

            ulong productId = deviceIdentificationInformation.ProductIdentifier;
            // Presence is taken from the device manager at add time and saved as the enum's name,
            // which is the form GetDevicePresenceForDevice parses back.
            DevicePresence devicePresence = _deviceManager.GetDeviceInformation(deviceIdentificationInformation).DevicePresence;
            DeviceIdentifier deviceId = new DeviceIdentifier(deviceIdentificationInformation);
            // Lookup is by name and server together, so the same name on two servers gives two
            // entries.
            JObject matchingDevice = GetMatchingDevice(_lexicon, (JArray)_deviceListJsonObject[_lexicon.Devices], deviceId.Name, deviceId.Server);

            if (matchingDevice == null)
            {
                matchingDevice = new JObject();
                matchingDevice[_lexicon.DeviceName] = deviceId.Name;
                matchingDevice[_lexicon.ProductId] = productId;
                matchingDevice[_lexicon.DevicePresence] = devicePresence.ToString();
                deviceId.Server.ExportJson(matchingDevice);

                ((JArray)_deviceListJsonObject[_lexicon.Devices]).Add(matchingDevice);
            }
            else
            {
                // An existing entry keeps its name and server data; only product id and presence
                // are overwritten.
                matchingDevice[_lexicon.ProductId] = productId;
                matchingDevice[_lexicon.DevicePresence] = devicePresence.ToString();
            }
        }

        /// <summary>
        /// Remove single device from device list.
        /// </summary>
        public void RemoveDevice(DeviceIdentificationInformation deviceIdentificationInformation)
        {
            if (!_supportsOfflineDevices)
            {
                return;
            }

            DeviceIdentifier deviceId = new DeviceIdentifier(deviceIdentificationInformation);
            JObject matchingDevice = GetMatchingDevice(_lexicon, (JArray)_deviceListJsonObject[_lexicon.Devices], deviceId.Name, deviceId.Server);

            // Removing an absent device does nothing.
            if (!(matchingDevice is null))
            {
                ((JArray)_deviceListJsonObject[_lexicon.Devices]).Remove(matchingDevice);
            }
        }

        /// <summary>
        /// Update device name (typically called when user renames device).
        /// </summary>
        public void UpdateDeviceName(DeviceIdentificationInformation oldDevice, DeviceIdentificationInformation newDevice)
        {
            if (!_supportsOfflineDevices)
            {
                return;
            }

            JObject matchingDevice = GetMatchingDevice(_lexicon, (JArray)_deviceListJsonObject[_lexicon.Devices], oldDevice.Name, oldDevice.Server);
            if (!(matchingDevice is null))
            {
                // The rename applies only when the saved product id equals the new one, so a
                // different product under the old name is left alone.
                if ((ulong)matchingDevice[_lexicon.ProductId] == newDevice.ProductIdentifier)
                {
                    matchingDevice[_lexicon.DeviceName] = newDevice.Name;
                    // Local servers are stored with no server data at all, so moving a device to
                    // local strips that property rather than writing a local entry.
                    if (!newDevice.Server.IsRemote)
                    {
                        GrpcDeviceServerIdentifier.RemoveFromJson(matchingDevice);
                    }
                    else
                    {
                        newDevice.Server.ExportJson(matchingDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Gets product id for device.
        /// </summary>
        public ulong GetProductIdentifierForDevice(DeviceIdentifier deviceIdentifier)
        {
            // To preserve current behavior when a product ID isn't saved off
            if (!_supportsOfflineDevices)
            {
                // Same fallback value as for a device not in the list, so callers cannot tell the
                // two cases apart.
                return 4294963202ul;
            }

            JObject matchingDevice = GetMatchingDevice(_lexicon, (JArray)_deviceListJsonObject[_lexicon.Devices], deviceIdentifier.Name, deviceIdentifier.Server);

            if (!(matchingDevice is null))
            {
                // Throws if the saved entry lacks a product id, since the explicit ulong
                // conversion does not accept null.
                return (ulong)matchingDevice[_lexicon.ProductId];
            }
            else
            {
                return 4294963202ul;
            }
        }

        /// <summary>
        /// Gets device presence for device from DeviceListInformation.
        /// </summary>
        public DevicePresence GetDevicePresenceForDevice(DeviceIdentificationInformation deviceIdentificationInfo)
        {
            DeviceIdentifier deviceId = new DeviceIdentifier(deviceIdentificationInfo);
            return GetDevicePresenceForDevice(deviceId);
        }

        /// <summary>
        /// Gets device presence for device.
        /// </summary>
        public DevicePresence GetDevicePresenceForDevice(DeviceIdentifier deviceIdentifier)
        {
            DevicePresence devicePresence = DevicePresence.Unknown;

            if (!_supportsOfflineDevices)
            {
                return devicePresence;
            }

            JObject matchingDevice = GetMatchingDevice(_lexicon, (JArray)_deviceListJsonObject[_lexicon.Devices], deviceIdentifier.Name, deviceIdentifier.Server);

            if (!(matchingDevice is null))
            {
                // A presence string that does not name an enum value yields Unknown instead of
                // throwing; a missing property would throw from ToString on null.
                if (!Enum.TryParse(matchingDevice[_lexicon.DevicePresence].ToString(), out devicePresence))
                {
                    return DevicePresence.Unknown;
                }
                else
                {
                    return devicePresence;
                }
            }

            return DevicePresence.Unknown;
        }

        /// <summary>
        /// Update device presence for device.
        /// </summary>
        public void UpdateDevicePresenceForDevice(DeviceIdentificationInformation deviceIdentificationInfo, DevicePresence newDevicePresence)
        {
            if (!_supportsOfflineDevices)
            {
                return;
            }

            JObject matchingDevice = GetMatchingDevice(_lexicon, (JArray)_deviceListJsonObject[_lexicon.Devices], deviceIdentificationInfo.Name, deviceIdentificationInfo.Server);
            if (!(matchingDevice is null))
            {
                // Presence is updated only when the product id matches, so a different instrument
                // reusing the name keeps its saved state.
                if ((ulong)matchingDevice[_lexicon.ProductId] == deviceIdentificationInfo.ProductIdentifier)
                {
                    matchingDevice[_lexicon.DevicePresence] = newDevicePresence.ToString();
                }
            }
        }

        /// <summary>
        /// Updates Json string.
        /// </summary>
        public void UpdateJsonString(string deviceListJsonString)
        {
            // The new JSON goes through the constructor's version check and default population, so
            // a newer-format list is rejected and the old one kept.
            _deviceListJsonObject = new DeviceListInformation(_deviceManager, deviceListJsonString, _supportsOfflineDevices)._deviceListJsonObject;
        }

        /// <summary>
        /// Gets matching device from device list.
        /// </summary>
        private static JObject GetMatchingDevice(DeviceListLexicon lexicon, JArray array, string deviceName, GrpcDeviceServerIdentifier server)
        {
            // Entries lacking a device name throw here from ToObject on null; non-object entries
            // are skipped by OfType.
            return (array.OfType<JObject>()
                       .FirstOrDefault(x => x[lexicon.DeviceName].ToObject<string>() == deviceName && server.Matches(x)));
        }
    }
}
