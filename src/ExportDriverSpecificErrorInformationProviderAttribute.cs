using System;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// <see cref="ExportDriverSpecificErrorInformationProviderAttribute"/> is used for exporting an error provider class to be filtered by a driver's name.
  /// </summary>
  [System.ComponentModel.Composition.MetadataAttribute]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class ExportDriverSpecificErrorInformationProviderAttribute : ExportGenericErrorInformationProviderAttribute
  {
    /// <summary>
    /// Exports a driver's error information provider.
    /// </summary>
    /// <param name="driverName">The name of the driver to use this provider.</param>
    public ExportDriverSpecificErrorInformationProviderAttribute(string driverName)
        : this(driverName, 0.5)
    {
    }

    /// <summary>
    /// Exports a driver's error information provider with priority.
    /// </summary>
    /// <param name="driverName">The name of the driver to use this provider.</param>
    /// <param name="priority">The priority of the provider; default value is 0.5. Higher values indicate higher priority.</param>
    public ExportDriverSpecificErrorInformationProviderAttribute(string driverName, double priority) : base(priority)
    {
      // The driver name is stored as given; matching it against a driver, and its case rules, are
      // up to the consumer of this metadata.
      DriverName = driverName;
    }

    /// <summary>
    /// Gets the driver name that this error information provider is valid for.
    /// </summary>
    public string DriverName { get; }
  }
}
