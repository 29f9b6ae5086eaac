using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.DataCapture.Internal
{
    /// <summary>
    /// Writes captured data items to a TDMS file.
    /// </summary>
    sealed class TdmsDataCaptureWorkProvider : IDataCaptureWorkProvider
    {
        private readonly string _tdmsFilePath;
        /// <summary>
        /// Constructor for <see cref="TdmsDataCaptureWorkProvider"/>.
        /// </summary>
        /// <param name="tdmsFilePath">
        /// The file path where the TDMS file will be saved.
        /// </param>
        public TdmsDataCaptureWorkProvider(string tdmsFilePath)
        {
            _tdmsFilePath = tdmsFilePath;
        }

        /// <summary>
        /// Intended to be called as part of sampled capture after all
        /// data capture to columns is complete for a given sample.
        /// <para>
        /// Writes the sample to the TDMS file.
        /// </para>
        /// </summary>
        /// <param name="dataItemsForInstrumentsDictionary">A <see cref="IDictionary{Instrument, IEnumerable{DataItems}}"/></param>
        /// <remarks>This method can safely be called synchronously.</remarks>
        public void DoDataCaptureWork(IDictionary<IInstrument, IList<IDataItem>> dataItemsForInstrumentsDictionary)
        {
            // The set drops an item that appears under more than one instrument, so it is written
            // once and counted once.
            var dataItems = new HashSet<IDataItem>();
            foreach (var value in dataItemsForInstrumentsDictionary)
            {
                dataItems.AddRange(value.Value);
            }
            // With no items no visitor is made, so the TDMS file is never opened or created.
            if (dataItems.Count != 0)
            {
                // The visitor gets the deduplicated count, matching one decrement per accepted
                // item, so it disposes the file after the last one.
                var visitor = new TdmsDataCaptureVisitor(_tdmsFilePath, dataItems.Count);
                foreach (var dataItem in dataItems)
                {
                    dataItem.Accept(visitor);
                }
            }
        }
    }
}
