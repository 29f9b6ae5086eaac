using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Used to hold on to basic identification information for an <see cref="IDriverFactory"/>.
    /// </summary>
    public interface IDriverFactoryInformation
    {
        /// <summary>
        /// Name of the instrument associated with the driver.
        /// </summary>
        string InstrumentName { get; }

        /// <summary>
        /// Name of the driver associated with the instrument.
        /// </summary>
        string DriverName { get; }

        /// <summary>
        /// Minimum driver version required for the SM driver plugin to function
        /// </summary>
        string MinimumVersion { get; }

        /// <summary>
        /// Gets the package name that was used at installation of the driver
        /// </summary>
        string PackageName { get; }

        /// <summary>
        /// Gets whether the driver factory supports creating and using offline devices
        /// </summary>
        bool SupportsOfflineDevices { get; }

        /// <summary>
        /// Gets the expected driver installation location for the given driver minimum version.
        /// </summary>
        IEnumerable<string> RegistryLocationsForVersion { get; }
    }
}
