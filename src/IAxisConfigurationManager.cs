using NationalInstruments.InstrumentFramework.Axis;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This manager shall be used for processing axis information with <see cref="IAttributeSourceManager"/> interface.
    /// </summary>
    public interface IAxisConfigurationManager : IAttributeSourceManager
    {
        /// <summary>
        /// This method manages adding an axis configuration.
        /// </summary>
        /// <param name="axisSpecification">axis specification used for creating an axis.</param>
        void AddAxisConfiguration(AxisSpecification axisSpecification);

        /// <summary>
        /// This method manages removing an axis configuration.
        /// </summary>
        /// <param name="axisConfiguration">axis configuration instance used to remove.</param>
        void RemoveAxisConfiguration(AxisConfiguration axisConfiguration);
    }
}
