using NationalInstruments.InstrumentFramework.Plugins;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A subset of device information that is used to model a device in a SM device picker.
    /// </summary>
    public interface IDeviceDescriptor : IEquatable<IDeviceCreationInformation>, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns name of the device descriptor
        /// </summary>
        string DeviceName { get; }

        /// <summary>
        /// Returns product name for device descriptor
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Returns serial number of the device
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Returns the type of the device
        /// </summary>
        DeviceType DeviceType { get; }

        /// <summary>
        /// Returns bus type of the device
        /// </summary>
        BusType BusType { get; }

        /// <summary>
        /// Returns the product identifier of the device
        /// </summary>
        ulong ProductIdentifier { get; }

        /// <summary>
        /// Returns the product category of the device
        /// </summary>
        ulong ProductCategory { get; }

        /// <summary>
        /// Returns the chassis or logical parent name.
        /// </summary>
        string ChassisOrParentName { get; }

        /// <summary>
        /// Gets the chassis or logical parent slot number.
        /// </summary>
        ulong ChassisOrParentSlot { get; }
        
        /// <summary>
        /// Returns the chassis number
        /// </summary>
        ulong ChassisNumber { get; }

        /// <summary>
        /// Returns whether or not this is a simulated device
        /// </summary>
        bool IsSimulated { get; }

        /// <summary>
        /// Returns help source for the device
        /// </summary>
        IHelpSource HelpSource { get; }

        /// <summary>
        /// Returns sfp types supported by the device
        /// </summary>
        IEnumerable<string> SupportedSfpTypes { get; }

        /// <summary>
        /// Returns gRPC server information of the device
        /// </summary>
        GrpcDeviceServerIdentifier Server { get; }

        /// <summary>
        /// Returns the first device creation information that was used to create the device descriptor
        /// </summary>
        IDeviceCreationInformation FirstDeviceCreationInformation { get; }

        /// <summary>
        /// Returns whether the device is experimental.
        /// </summary>
        bool IsExperimental { get; }

        /// <summary>
        /// Updates the device descriptor name
        /// </summary>
        void UpdateDeviceName(string newName);

        /// <summary>
        /// Updates the chassis or logical parent name
        /// </summary>
        void UpdateChassisOrParentName(string newName);

        /// <summary>
        /// Updates the chassis number
        /// </summary>
        void UpdateChassisNumber(ulong newNumber);

        /// <summary>
        /// Updates the gRPC server information
        /// </summary>
        void UpdateServer(GrpcDeviceServerIdentifier newServer);

        /// <summary>
        /// Gets friendly names for sfp types supported by the device
        /// </summary>
        string SfpNameForSfpType(string modelDefintionType);

        /// <summary>
        /// Gets specialized information for an sfp type
        /// </summary>
        SpecializedModelInformation SpecializedSfpForSfpType(string modelDefinitionType);

        /// <summary>
        /// Gets panel presentation(s) for an sfp type
        /// </summary>
        PanelPresentation PresentationsForSfpType(string modelDefinitionType);

        /// <summary>
        /// Gets panel expansion support for an sfp type
        /// </summary>
        ExpansionSupportType SupportsExpansionForSfpType(string modelDefinitionType);

        /// <summary>
        /// Gets advertised sources supported by an device for an sfp type
        /// </summary>
        IReadOnlyList<string> SourcesForSfpType(string modelDefinitionType);

        /// <summary>
        /// Returns device capabilities for an sfp type
        /// </summary>
        IDeviceCapabilities DeviceCapabilitiesForSfpType(string modelDefinitionType);
    }
}
