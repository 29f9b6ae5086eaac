using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Use an instance of this class to disable driver verification within the scope of a using statement.
    /// We use this to disable driver verification during SetTreeData and ApplyConfigurationData to allow a user to set
    /// whatever values they want regardless of what the driver normally enforces.
    /// </summary>
    internal sealed class InstrumentMementoVerifyLock : IDisposable
    {
        private readonly IMemento _memento;

        /// <summary>
        /// Verification is off from construction until Dispose; a lock that is never disposed
        /// leaves the memento unverified.
        /// </summary>
        public InstrumentMementoVerifyLock(IMemento memento)
        {
            _memento = memento;
            InstrumentMementoUtility.DisableVerify(_memento);
        }

        public void Dispose()
        {
            InstrumentMementoUtility.EnableVerify(_memento);
        }
    }
}
