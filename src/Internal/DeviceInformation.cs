/*
 * Holds one device's capabilities, creation information and source list behind a single view, with
 * its name and server kept in a DeviceIdentifier record that is replaced when the name changes. A
 * name change is written into the capabilities, into the creation information and into every
 * source string, so all three must be set before the identifier is first assigned. The chassis
 * setters write to both the capabilities and the concrete creation information. CompareTo sets the
 * display order that sorted collections rely on, and equality and hashing defer to the creation
 * information, so a device matches its own creation record.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace NationalInstruments.InstrumentFramework.Internal
{
  [DebuggerDisplay("{Name} : {ProductName}")]
  internal sealed class DeviceInformation : IDeviceInformation, IComparable<IDeviceInformation>, IEquatable<IDeviceCreationInformation>
  {
    /// <summary>
    /// Maps each express bus to its base bus so that a device seen as PXIe or PXI, or as PCIe or
    /// PCI, sorts in one group.
    /// </summary>
    private static readonly IDictionary<BusType, BusType> _busTypeConverter = new Dictionary<BusType, BusType>
                                                                                 {
                                                                       {BusType.Pcie, BusType.Pci},
                                                                       {BusType.Pxie, BusType.Pxi}
                                                                                 };
    private const ulong SimDevProductNumber = 30832;
    public DeviceInformation(
      string name,
      IEnumerable<ISourceInformation> sourceInformation,
      IDeviceCapabilities deviceCapabilities,
      IDeviceCreationInformation deviceCreationInformation)
      : this(name, sourceInformation, deviceCapabilities, deviceCreationInformation, GrpcDeviceServerIdentifier.Default)
    {
    }

    /// <summary>
    /// Capabilities, sources and creation data are assigned before UpdateNameAndServer runs,
    /// because that method writes the name into all of them.
    /// </summary>
    public DeviceInformation(
      string name,
      IEnumerable<ISourceInformation> sourceInformation,
      IDeviceCapabilities deviceCapabilities,
      IDeviceCreationInformation deviceCreationInformation,
      GrpcDeviceServerIdentifier server)
    {
      DeviceCapabilities = deviceCapabilities;
      SourceInformation = sourceInformation;
      DeviceCreationInformation = deviceCreationInformation;
      SyncDomain = deviceCreationInformation.SyncDomain;
      DevicePresence = deviceCreationInformation.DevicePresence;
      IsSimulated = deviceCreationInformation.IsSimulated;
      UpdateNameAndServer(name, server);
    }

    public string Name => DeviceIdentifier.Name;

    public string SerialNumber => DeviceCapabilities.SerialNumber;

    public string ProductName => DeviceCapabilities.ProductName;

    public ulong ProductIdentifier => DeviceCapabilities.ProductIdentifier;

    public ulong ProductCategory => DeviceCapabilities.ProductCategory;

    public BusType BusType => DeviceCapabilities.BusType;

    public string ChassisOrParentName
    {
      get
      {
        return DeviceCapabilities.ChassisOrParentName;
      }
      set
      {
        // The cast requires the creation information to be the concrete DeviceCreationInformation;
        // any other implementation throws InvalidCastException here.
        DeviceCapabilities.UpdateChassisOrParentName(value);
        ((DeviceCreationInformation) this.DeviceCreationInformation).UpdateChassisOrParentName(value);
      }
    }

    public ulong ChassisNumber
    {
      get
      {
        return DeviceCapabilities.ChassisNumber;
      }
      set
      {
        DeviceCapabilities.UpdateChassisNumber(value);
        ((DeviceCreationInformation) this.DeviceCreationInformation).UpdateChassisNumber(value);
      }
    }

    public ulong ChassisOrParentSlot => DeviceCapabilities.ChassisOrParentSlot;

    public bool IsSimulated { get; }

    public IEnumerable<ISourceInformation> SourceInformation { get; }

    public IDeviceCapabilities DeviceCapabilities { get; }

    public BusType CompatibleBusType
    {
      get
      {
        BusType busType;
        // Pxie gives Pxi and Pcie gives Pci; a bus type that is not in the map is returned
        // unchanged.
        return !DeviceInformation._busTypeConverter.TryGetValue(BusType, out busType) ? this.BusType : busType;
      }
    }

    public DevicePresence DevicePresence { get; }

    public DeviceType DeviceType => DeviceCapabilities.DeviceType;

    public SyncDomainInfo SyncDomain { get; }

    public bool IsExperimental
    {
      get
      {
        // Only capabilities that also implement IDeviceToggles can mark a device experimental; all
        // others report false.
        IDeviceToggles deviceCapabilities = this.DeviceCapabilities as IDeviceToggles;
        return deviceCapabilities != null && deviceCapabilities.IsExperimentalDevice;
      }
    }

    public GrpcDeviceServerIdentifier Server
    {
      get
      {
        return this.DeviceIdentifier.Server;
      }
    }

    public DeviceIdentifier DeviceIdentifier { get; private set; }

    internal IDeviceCreationInformation DeviceCreationInformation { get; }

    public IDeviceCreationInformation CreateOfflineDeviceCreationInformation(DevicePresence desiredDevicePresence)
    {
      // The offline record always uses DeviceType.Device, whatever this device's own DeviceType
      // is, and carries the current name, product identifier and server.
      return (IDeviceCreationInformation) new OfflineDeviceCreationInformation(Name, ProductIdentifier, InstrumentFramework.DeviceType.Device, desiredDevicePresence, Server);
    }

    public void UpdateName(string name)
    {
      // Passes the current server back in, so only the name can change.
      UpdateNameAndServer(name, this.DeviceIdentifier.Server);
    }

    private void UpdateNameAndServer(string name, GrpcDeviceServerIdentifier server)
    {
      // Stays empty on the first assignment, which tells the source loop below to leave every
      // source string as it is.
      string oldName = string.Empty;

      // Null only during construction, so the first call always builds the identifier and pushes
      // the name to the capabilities and creation information.
      if (this.DeviceIdentifier == null)
      {
        DeviceIdentifier = new DeviceIdentifier(name, server);
      }
      else if (this.DeviceIdentifier.Name != name)
      {
        oldName = this.DeviceIdentifier.Name;
        // The record copy replaces both Name and Server; other members of the identifier carry
        // over.
        this.DeviceIdentifier = this.DeviceIdentifier with { Name = name, Server = server };
      }
      else
      {
        // When the name is unchanged, nothing is updated and the server argument is not applied.
        return;
      }

      DeviceCapabilities.UpdateName(this.DeviceIdentifier.Name);
      IDeviceCreationInformationInternal creationInformation = this.DeviceCreationInformation as
                                                                 IDeviceCreationInformationInternal;
      if (creationInformation != null)
      {
        creationInformation.UpdateName(this.DeviceIdentifier.Name);
      }

      foreach (ISourceInformation sourceInformation in this.SourceInformation)
      {
        string source_oldName = sourceInformation.Source;
        string source_updatedName;
        if (string.IsNullOrEmpty(oldName))
        {
          source_updatedName = source_oldName;
        }
        else
        {
          // On a rename, the old device name inside each source string is replaced with the new
          // name before it is stored back.
          source_updatedName = source_oldName.ReplaceFirstMatch(
            oldName,
            this.DeviceIdentifier.Name);
        }

        sourceInformation.UpdateSource(source_updatedName);
      }
    }

    /// <summary>
    /// When both devices carry the simulated product identifier, they are ordered by the remaining
    /// rules of this method.
    /// </summary>
    public int CompareTo(IDeviceInformation otherInformation)
    {
      // Sorting should be done in the order of:
      // - Server
      // - Simulated
      // - Chassis
      // - Name

      if (otherInformation == null)
      {
        // A null device sorts before any real one.
        return 1;
      }

      // Server
      int serverCompare = Server.CompareTo(otherInformation.Server);
      if (serverCompare != 0)
      {
        return serverCompare;
      }

      // Simulated
      if (ProductIdentifier == SimDevProductNumber)
      {
        // A simulated device sorts after a non-simulated one on the same server, and two simulated
        // devices fall through to the chassis and name rules.
        if (otherInformation.ProductIdentifier != SimDevProductNumber)
        {
          return 1;
        }
      }
      else if (otherInformation.ProductIdentifier == SimDevProductNumber)
      {
        return -1;
      }

      // PXIe-5785 could be shown as PXIe-5785 or PXI-5785. The chassis number is valid in both cases and in both the cases bus type will be different.
      // But they should be listed together. We are checking for the compatible bus type(PCI Express should be treated as PCI for consistency)
      if (CompatibleBusType == otherInformation.CompatibleBusType)
      {
        // With a shared compatible bus and chassis, devices order by slot; otherwise by chassis
        // name. An empty chassis name on either side falls through to the name-based rules below.
        if (!string.IsNullOrEmpty(ChassisOrParentName) && !string.IsNullOrEmpty(otherInformation.ChassisOrParentName))
        {
          if (ChassisOrParentName.Equals(otherInformation.ChassisOrParentName))
          {
            // Devices in the same chassis are ordered by their numeric slot.
            return ChassisOrParentSlot.CompareTo(otherInformation.ChassisOrParentSlot);
          }

          return ChassisOrParentName.CompareTo(otherInformation.ChassisOrParentName);
        }
      }


      // like if device name is chassis1 sort order should be chassis1,chassis1\Slot 1,chassis1\Slot 2,chassis10
      if (!string.IsNullOrEmpty(ChassisOrParentName))
      {
        // A module whose parent is the other device sorts after that device, so chassis1 comes
        // before chassis1\Slot 1.
        if (ChassisOrParentName.Equals(otherInformation.Name))
        {
          return 1;
        }

        // For example, a module with parent chassis1 compared with a device chassis10 that has no
        // parent compares "chassis1" with "chassis10", which is negative, so the module comes
        // first.
        string otherNameToBeCompared = (string.IsNullOrEmpty(otherInformation.ChassisOrParentName)) ? otherInformation.Name : otherInformation.ChassisOrParentName;
        return this.ChassisOrParentName.CompareTo(otherNameToBeCompared);
      }

      // RFMC1 and RFMC1\Slot 1 should be sorted like this and not like this:
      // RFMC1\Slot 1
      // RFMC1
      if (!string.IsNullOrEmpty(otherInformation.ChassisOrParentName))
      {
        if (this.Name.Equals(otherInformation.ChassisOrParentName))
        {
          return -1;
        }

        // Here this device's parent name is always empty, because the previous branch returned, so
        // its own name is used.
        string nameToBeCompared = (string.IsNullOrEmpty(ChassisOrParentName)) ? this.Name : ChassisOrParentName;

        // For example, chassis10 compared with a module whose parent is chassis1 compares
        // "chassis10" with "chassis1", which is positive, so chassis10 sorts after the module.
        return nameToBeCompared.CompareTo(otherInformation.ChassisOrParentName);
      }

    
      // Neither side has a parent, so the order falls back to a culture-sensitive comparison of
      // names.
      return this.Name.CompareTo(otherInformation.Name);
    }

    public bool Equals(IDeviceCreationInformation deviceCreationInformation)
    {
      return this.DeviceCreationInformation.Equals(deviceCreationInformation);
    }

    public override bool Equals(object obj)
    {
      // Accepts either a creation record or another DeviceInformation and compares by creation
      // information; if that fails, it falls back to reference equality.
      IDeviceCreationInformation other = obj as IDeviceCreationInformation ?? (obj as DeviceInformation)?.DeviceCreationInformation;
      if (Equals(other))
      {
        return true;
      }

      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      // Hashes the creation information so that hashing agrees with Equals.
      return DeviceCreationInformation == null
               ? base.GetHashCode()
               : DeviceCreationInformation.GetHashCode();
    }
  }
}
