/*
 * Stores devices in a list kept sorted by their CompareTo order, with two lookups beside it: one
 * by the device's identification and one by each source string together with product identifier
 * and server. Add and Remove keep all three in step. A rename must go through Rename, because the
 * lookup keys come from the name and the source strings that renaming rewrites.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.Internal
{
  internal sealed class DeviceInformationCollection : IEnumerable<IDeviceInformation>
  {
    /// <summary>
    /// Kept sorted so that enumeration yields display order; Add inserts each device at its
    /// binary-search position.
    /// </summary>
    private readonly List<IDeviceInformation> _deviceInformationList = new List<IDeviceInformation>();
    private readonly Dictionary<DeviceIdentificationInformation, IDeviceInformation> _nameToDeviceInformation =
      new Dictionary<DeviceIdentificationInformation, IDeviceInformation>();

    /// <summary>
    /// Maps each source of a device to that device; a later device with the same source key
    /// replaces the earlier mapping.
    /// </summary>
    private readonly Dictionary<SourceIdentificationInformation,  IDeviceInformation> _sourcesToDeviceInformation =
      new Dictionary<SourceIdentificationInformation, IDeviceInformation>();

    public void Add(IDeviceInformation deviceInformation)
    {
      var deviceIdentificationInformation = new DeviceIdentificationInformation(deviceInformation);
      if (_nameToDeviceInformation.ContainsKey(deviceIdentificationInformation))
      {
        // Duplicates from a remote server are dropped silently, and local duplicates are logged;
        // in either case the first device is kept.
        if (!deviceInformation.Server.IsRemote)
        {
          Log.ReportErrorInternal(0, $"Tried to add a device with the same DeviceIdentificationInformation ({deviceInformation.Name},{deviceInformation.ProductIdentifier})");
        }

        return;
      }

      int index = _deviceInformationList.BinarySearch(deviceInformation);
      if (index < 0)
      {
        // BinarySearch returns the complement of the insertion point when no equal element exists;
        // on a tie it returns an existing index, and the new device is inserted before that
        // element.
        index = ~index;
      }

      _deviceInformationList.Insert(index, deviceInformation);
      _nameToDeviceInformation.Add(deviceIdentificationInformation, deviceInformation);
      foreach (string sourceInformation in
               deviceInformation.SourceInformation.Select(si => si.Source))
      {
        var sourceIdentificationInformation = new SourceIdentificationInformation(sourceInformation, deviceInformation.ProductIdentifier, deviceInformation.Server);
        // Uses the indexer rather than Add, so a source already claimed by another device is
        // reassigned instead of throwing.
        _sourcesToDeviceInformation[sourceIdentificationInformation] = deviceInformation;
      }
    }

    public void Rename(IDeviceInformation deviceInformationToRename, string newName)
    {
      // Removal must come before the rename, because the keys are built from the current name and
      // source strings; after UpdateName they would no longer match.
      Remove(deviceInformationToRename);
      ((DeviceInformation)deviceInformationToRename).UpdateName(newName);
      Add(deviceInformationToRename);
    }

    public void Remove(IDeviceInformation deviceInformationToRemove)
    {
      // List.Remove matches by Equals, which for DeviceInformation compares creation information
      // rather than references.
      if (!_deviceInformationList.Remove(deviceInformationToRemove))
      {
        Log.ReportErrorInternal(0,
          "Tried to remove a device not found in the DeviceInformationCollection (" +
          $"Name: {deviceInformationToRemove.Name}, " +
          $"ProductIdentifier: {deviceInformationToRemove.ProductIdentifier}, " +
          $"Server: {deviceInformationToRemove.Server} )");

        return;
      }

      var deviceIdentifierInformation = new DeviceIdentificationInformation(deviceInformationToRemove);
      _nameToDeviceInformation.Remove(deviceIdentifierInformation);
      foreach (string sourceInformation in
               deviceInformationToRemove.SourceInformation.Select(si => si.Source))
      {
        var sourceIdentificationInformation = new SourceIdentificationInformation(sourceInformation, deviceInformationToRemove.ProductIdentifier, deviceInformationToRemove.Server);

        IDeviceInformation mappedDeviceInformation;
        // Only drops entries that still point at this device, so a source taken over by a later
        // device stays mapped.
        if (_sourcesToDeviceInformation.TryGetValue(sourceIdentificationInformation, out mappedDeviceInformation) &&
            mappedDeviceInformation.Equals(deviceInformationToRemove))
        {
          _sourcesToDeviceInformation.Remove(sourceIdentificationInformation);
        }
      }
    }

    public bool TryGetDeviceInformationForSource(
      SourceIdentificationInformation sourceIdentificationInformation, out IDeviceInformation deviceInformation)
    {
      return _sourcesToDeviceInformation.TryGetValue(sourceIdentificationInformation, out deviceInformation);
    }

    public bool TryGetDeviceInformationForName(
      DeviceIdentificationInformation deviceIdentificationInformation, out IDeviceInformation deviceInformation)
    {
      return _nameToDeviceInformation.TryGetValue(deviceIdentificationInformation, out deviceInformation);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    public IEnumerator<IDeviceInformation> GetEnumerator()
    {
      // Hands out the sorted list's own enumerator, so adding, removing or renaming during
      // enumeration throws InvalidOperationException.
      return _deviceInformationList.GetEnumerator();
    }
  }
}
