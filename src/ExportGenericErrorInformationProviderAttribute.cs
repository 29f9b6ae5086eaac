using System;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// <see cref="ExportGenericErrorInformationProviderAttribute"/> is used for exporting an error provider class with a priority.
  /// </summary>
  [System.ComponentModel.Composition.MetadataAttribute]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class ExportGenericErrorInformationProviderAttribute : System.ComponentModel.Composition.ExportAttribute
  {
    /// <summary>
    /// The default priority of an error information provider.
    /// </summary>
    public const double DefaultPriority = 0.5;

    /// <summary>
    /// Exports a generic error information provider.
    /// </summary>
    public ExportGenericErrorInformationProviderAttribute()
        : this(0.5)
    {
    }

    /// <summary>
    /// Exports a generic error information provider with priority.
    /// </summary>
    /// <param name="priority">The priority of this generic provider compared to driver-specific error providers. Values can be from 0.0 to 1.0 with a higher value indicating a higher priority. Default value is 0.5.</param>
    public ExportGenericErrorInformationProviderAttribute(double priority)
        : base(typeof(IErrorInformationProvider))
    {
      // The priority is not limited to the documented 0.0 to 1.0 range; any double is stored as
      // given.
      Priority = priority;
    }

    /// <summary>
    /// Gets the priority of this error information provider. Values can be from 0.0 to 1.0 with a higher value indicating a higher priority.  Default value is 0.5.
    /// </summary>
    public double Priority { get; }
  }
}
