using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Hears what was found out about sessions that another program opened to the instrument's devices.
    /// </summary>
    public interface IExternalSessionStatusObserver
    {
        /// <summary>
        /// Called with the new status.
        /// </summary>
        void OnExternalSessionStatusChanged(object sender, ExternalSessionStatus externalSessionStatus);
    }
}
