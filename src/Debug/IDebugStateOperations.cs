using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// The driver plugin's part of the <see cref="DebugStateMachine"/>: whether hardware sessions are open and whether a debugging privilege is granted.
    /// </summary>
    public interface IDebugStateOperations
    {
        /// <summary>
        /// Gets whether the program being debugged has hardware sessions open.
        /// </summary>
        bool HasActiveHardwareSessions { get; }

        /// <summary>
        /// Requests the privilege to debug in the given monitor mode.
        /// </summary>
        /// <param name="monitorMode">The monitor mode to debug in.</param>
        /// <returns>True if the privilege is granted.</returns>
        bool TryRequestDebuggingPrivilege(MonitorMode monitorMode);
    }
}
