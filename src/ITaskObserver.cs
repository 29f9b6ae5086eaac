using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An interface used to indicate an instrument driver FPGA session may be observing an InstrumentFramework task on the task's clock.
    /// </summary>
    public interface ITaskObserver
    {
        /// <summary>
        /// The name of the observable instrument framework task.
        /// </summary>
        String TaskName { get; }
    }
}
