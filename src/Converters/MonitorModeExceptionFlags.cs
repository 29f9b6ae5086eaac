using System;

namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// What a driver exception thrown while debugging asks of the error strategy.
    /// </summary>
    [Flags]
    public enum MonitorModeExceptionFlags
    {
        None = 0,
        RequiresExceptionSuppression = 1,
        RequiresMonitorModeChange = 2
    }
}
