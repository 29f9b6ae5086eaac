using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An observer interface for <see cref="IDataRecorder" />.
    /// </summary>
    public interface IDataRecorderObserver
    {
        /// <summary>
        /// Called when the <see cref="IDataRecorder" /> captures new data.
        /// </summary>
        /// <param name="dataRecorder">The data recorder that has new data.</param>
        /// <param name="dataName">The name of the data.</param>
        /// <param name="data">The data.</param>
        /// <param name="notificationCollection">The notification collection.</param>
        void OnNewData(IDataRecorder dataRecorder, IEnumerable<string> dataName, IEnumerable<object> data, IInstrumentNotificationCollection notificationCollection);
    }
}
