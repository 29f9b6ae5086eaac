namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for components to report if the creation of an instrument was successful or not.
    /// </summary>
    public interface ICreateInstrumentObserver
    {
        /// <summary>
        /// Called when the instrument is successfully created.
        /// </summary>
        /// <param name="manager">The IInstrumentManager of the created instrument.</param>
        /// <param name="instrument">The IInstrument of the created instrument.</param>
        /// <param name="instrumentName">the name of instrument.</param>
        /// <param name="driverName">the driver of instrument.</param>
        /// <param name="deviceList">The chassis list of the instrument.</param>
        /// <param name="configuration">The json configuraton of the instrument.</param>
        /// <param name="isStopped">Whether the created instrument started or not.</param>
        void OnCreateInstrumentSuccess(IInstrumentManager manager, IInstrument instrument, string instrumentName, string driverName, string configuration, string deviceList, bool isStopped);

        /// <summary>
        /// Called when there is an error during the creation of the instrument
        /// </summary>
        void OnCreateInstrumentError(IInstrumentManager manager);
    }
}
