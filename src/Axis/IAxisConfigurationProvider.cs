using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// Holds axis configurations and tells its observers of their changes.
    /// </summary>
    public interface IAxisConfigurationProvider
    {
        /// <summary>
        /// Adds an observer and returns the axis configurations that already exist.
        /// </summary>
        IEnumerable<AxisConfiguration> AddAxisConfigurationObserver(IAxisConfigurationObserver axisConfigurationObserver);

        /// <summary>
        /// Removes an observer.
        /// </summary>
        void RemoveAxisConfigurationObserver(IAxisConfigurationObserver axisConfigurationObserver);
    }
}
