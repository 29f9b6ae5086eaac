using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Specifies driver information that a driver factory class provides for consumption by clients.
  /// </summary>
  /// <remarks>
  /// Use this when an individual driver factory class supports a single driver.
  /// </remarks>
  [MetadataAttribute]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class ExportDriverFactoryAttribute : ExportAttribute, IDriverFactoryInformation
  {
    #region Data Members
    /// <summary>
    /// These null constants go to non-nullable parameters, so MinimumVersion, PackageName and
    /// RegistryLocationsForVersion are null whenever the shorter constructors are used.
    /// </summary>
    private const string NoVersionCheck = null;
    private const string NoPackage = null;
    private const string[]? NoRegistryLocationsForVersion = null;

    /// <summary>
    /// This field is never assigned, so it keeps the bool default of false and the two-argument
    /// constructor exports with offline device support off.
    /// </summary>
    private static readonly bool _defaultSupportsOfflineDevicesBehavior;
    #endregion

    /// <summary>
    /// Constructs an object that provides and exports metadata to driver factories via MEF.
    /// </summary>
    /// <param name="instrumentName">Driver instrument name.</param>
    /// <param name="driverName">Driver name.</param>
    public ExportDriverFactoryAttribute(string instrumentName, string driverName)
      : this(instrumentName, driverName, NoVersionCheck,
        NoPackage, _defaultSupportsOfflineDevicesBehavior, NoRegistryLocationsForVersion)
    {
    }
    /// <summary>
    /// Constructs an object that provides and exports metadata to driver factories via MEF.
    /// </summary>
    /// <param name="instrumentName">Driver instrument name.</param>
    /// <param name="driverName">Driver name.</param>
    /// <param name="supportsOfflineDevices">Indicates whether the driver supports offline devices per the instrument framework's driver expansion feature.</param>
    public ExportDriverFactoryAttribute(string instrumentName, string driverName, bool supportsOfflineDevices) :
      this(instrumentName, driverName, NoVersionCheck, NoPackage, supportsOfflineDevices, NoRegistryLocationsForVersion)
    {
    }

    /// <summary>
    /// Constructs an object that provides and exports metadata to driver factories via MEF.
    /// </summary>
    /// <param name="instrumentName">Driver instrument name.</param>
    /// <param name="driverName">Driver name.</param>
    /// <param name="minimumVersion">Driver minimum version.</param>
    /// <param name="packageName">Driver package name.</param>
    /// <param name="supportsOfflineDevices">Indicates whether the driver supports offline devices per the instrument framework's driver expansion feature.</param>
    /// <param name="registryLocationsForVersion">An array of locations in which minimum version may be stored in registry.</param>
    public ExportDriverFactoryAttribute(string instrumentName, string driverName, string minimumVersion, string packageName, bool supportsOfflineDevices, string[] registryLocationsForVersion)
      : base(typeof(IDriverFactory))
    {
      // The values are stored as given, with no check; MEF reads these public properties as export
      // metadata for IDriverFactory.
      InstrumentName = instrumentName;
      DriverName = driverName;
      MinimumVersion = minimumVersion;
      PackageName = packageName;
      SupportsOfflineDevices = supportsOfflineDevices;
      // The array is stored by reference as an IEnumerable, so it is not copied.
      RegistryLocationsForVersion = registryLocationsForVersion;
    }

    #region Properties
    /// <summary>
    /// Gets the instrument name.
    /// </summary>
    /// <value>An instrument's name.</value>
    public string InstrumentName { get; }

    /// <summary>
    /// Gets the driver name.
    /// </summary>
    /// <value>A driver's name.</value>
    public string DriverName { get; }

    /// <summary>
    /// Gets the driver's minimum version.
    /// </summary>
    /// <value>The minimum version for the driver.</value>
    public string MinimumVersion { get; }

    /// <summary>
    /// Gets the driver's package name.
    /// </summary>
    /// <value>The package name for the driver.</value>
    public string PackageName { get; }

    /// <summary>
    /// Gets a value indicating whether the driver has enabled offline device support.
    /// When set to true, driver creates an empty clone session when given a session with a name
    /// that cannot be found in MAX. This feature is called offline support and
    /// can be used to emulate physical devices that are not con nected to a computer.
    /// </summary>
    public bool SupportsOfflineDevices { get; }

    /// <summary>
    /// Gets a collection of locations in which to look for driver's version.
    /// This property is temporary until drivers use a standard location in the registry.
    /// </summary>
    /// <value>The registry locations to look for version.</value>
    public IEnumerable<string>? RegistryLocationsForVersion { get; }
    #endregion
  }
}
