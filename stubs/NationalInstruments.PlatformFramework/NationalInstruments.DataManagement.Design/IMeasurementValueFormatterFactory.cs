// Stand-in for NationalInstruments.DataManagement.Design.IMeasurementValueFormatterFactory of the maker's data management assembly.
namespace NationalInstruments.DataManagement.Design
{
    /// <summary>
    /// Creates measurement value formatters from their saved parameters.
    /// </summary>
    public interface IMeasurementValueFormatterFactory
    {
        /// <summary>
        /// Creates the formatter the parameters describe, or null when they name no formatter of this factory.
        /// </summary>
        IMeasurementValueFormatter CreateFormatter(string serializedParameters);
    }
}
