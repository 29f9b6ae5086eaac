using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An interface for recording data.
    /// </summary>
    public interface IDataRecorder
    {
        /// <summary>
        /// Indicates if the implementing object can records data.
        /// </summary>
        bool SupportsRecording { get; }

        /// <summary>
        /// Indicates if the implementing object can record data based on the state of the instrument session.
        /// </summary>
        /// <remarks>
        /// This returns false unless <see cref="IDataRecorder.SupportsRecording"/> returns true and the
        /// implementing object is able to record data based on the state of the instrument session.
        /// </remarks>
        bool CanRecord { get; }

        /// <summary>
        /// Indicates if the implementing object can capture data.
        /// </summary>
        bool CanCapture { get; }

        /// <summary>
        /// Indicates the throughput for captured data.
        /// </summary>
        double Throughput { get; }

        /// <summary>
        /// Gets an enumerable of <see cref="IDataInformation"/> that contains the names and data type of
        /// signals that will be returned by <see cref="IDataRecorderObserver.OnNewData"/>.
        /// </summary>
        IEnumerable<IDataInformation> DataNamesAndTypes { get; }

        /// <summary>
        /// The observer that the implementing object can notify about OnNewData.
        /// </summary>
        IDataRecorderObserver RecorderObserver { get; set; }
    }
}
