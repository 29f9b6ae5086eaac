using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The ways a device can synchronize with others. A chassis sums the types of its modules.
    /// </summary>
    [Flags]
    public enum SyncTypes
    {
        None = 0,
        Unknown = 1,
        TSN = 2,
        cDAQsync = 4
    }
}
