using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// What the debug state machine reads of an instrument about sessions that another program opened.
    /// </summary>
    public interface IInstrumentDebugInformation : IExternalSessionStatusObserver
    {
        /// <summary>
        /// What the instrument does about such sessions.
        /// </summary>
        ExternalSessionOverride ExternalSessionOverride { get; }

        /// <summary>
        /// What the instrument found out about such sessions.
        /// </summary>
        ExternalSessionStatus ExternalSessionStatus { get; }
    }
}
