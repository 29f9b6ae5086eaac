using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// Is told when axis configurations are added, removed or updated.
    /// </summary>
    public interface IAxisConfigurationObserver
    {
        /// <summary>
        /// Called when axis configurations are added.
        /// </summary>
        void OnAddAxisConfigurations(IEnumerable<AxisConfiguration> addedAxisConfiguration);

        /// <summary>
        /// Called when axis configurations are removed.
        /// </summary>
        void OnRemoveAxisConfigurations(IEnumerable<AxisConfiguration> removedAxisConfiguration);

        /// <summary>
        /// Called when axis configurations are updated.
        /// </summary>
        void UpdateAxisConfigurations(IEnumerable<AxisConfiguration> axisConfiguration);
    }
}
