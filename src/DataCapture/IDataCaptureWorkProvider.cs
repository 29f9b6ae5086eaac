using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.DataCapture
{
    /// <summary>
    /// Writes the data items collected from the instruments, such as to CSV or TDMS.
    /// </summary>
    public interface IDataCaptureWorkProvider
    {
        /// <summary>
        /// Writes the data items collected for each instrument.
        /// </summary>
        /// <param name="dataItemsForInstrumentsDictionary">The data items collected for each instrument.</param>
        void DoDataCaptureWork(IDictionary<IInstrument, IList<IDataItem>> dataItemsForInstrumentsDictionary);
    }
}
