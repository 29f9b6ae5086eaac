using NationalInstruments.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.DataCapture.Internal
{
    /// <summary>
    /// Collects data items per hosted instrument and hands the whole map to every work provider;
    /// the map is never cleared, so each instrument can be captured by one worker only once.
    /// </summary>
    internal sealed class DataCaptureWorker : IDataCapture
    {
        private readonly IScheduledActivityManager _scheduledActivityManager;
        private readonly string _pathToTdmsFile;
        private readonly string _csvFilePrefix;
        private readonly IEnumerable<IDataCaptureWorkProvider> _dataCaptureWorkProviders;
        private readonly IDictionary<IInstrument, IList<IDataItem>> _dataItemsForInstrumentsDictionary =
            new Dictionary<IInstrument, IList<IDataItem>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCaptureWorker"/> class.
        /// </summary>
        /// <param name="scheduledActivityManager">The <see cref="IScheduledActivityManager" />.</param>
        /// <param name="pathToTdmsFile">The path to the TDMS file.</param>
        /// <param name="csvFilePrefix">The CSV file prefix.</param>
        /// <param name="dataCaptureWorkProviders">The <see cref="IDataCaptureWorkProvider"/> instances.</param>
        public DataCaptureWorker(
            IScheduledActivityManager scheduledActivityManager,
            string pathToTdmsFile,
            string csvFilePrefix,
            IEnumerable<IDataCaptureWorkProvider> dataCaptureWorkProviders)
        {
            _pathToTdmsFile = pathToTdmsFile;
            _csvFilePrefix = csvFilePrefix;
            _dataCaptureWorkProviders = dataCaptureWorkProviders;
            _scheduledActivityManager = scheduledActivityManager;
        }

        /// <summary>
        /// Gets the IList of IDataItems for the given instrument. If there is no dataItem for given instrument
        /// an EmptyCollection is returned.
        /// </summary>
        /// <param name="instrument">The instrument for which IList of IDataItems will be returned</param>
        /// <returns>Returns an list of IDataItems for the given instrument</returns>
        public IList<IDataItem> GetDataItemsForInstrument(IInstrument instrument)
        {
            IList<IDataItem>? dataItems;
            if (!_dataItemsForInstrumentsDictionary.TryGetValue(instrument, out dataItems))
            {
                // A fresh list is returned for an unknown instrument, so items added to it are not
                // stored in the map.
                return Enumerable.Empty<IDataItem>().ToList();
            }

            return dataItems;
        }

        /// <summary>
        /// Collects and does post work for data capture of the given hosted instruments.
        /// </summary>
        /// <param name="hostedInstruments">Instruments for which data capture would be performed</param>
        /// <returns>Task that completes once data capture for the instruments has completed</returns>
        public async Task CaptureDataAsync(IEnumerable<IInstrument> hostedInstruments)
        {
            // Entries are added before the path check, so a second capture with the same
            // instrument throws from Dictionary.Add even when nothing would be written.
            InitializeForCapture(hostedInstruments);

            // Collection and post-processing run only when a TDMS path or a CSV prefix is set;
            // with both null or empty the map keeps empty lists.
            if (!String.IsNullOrEmpty(_pathToTdmsFile) || !String.IsNullOrEmpty(_csvFilePrefix))
            {
                foreach (var instrument in hostedInstruments)
                {
                    // Each instrument fills the list created for it by InitializeForCapture; the
                    // indexer throws if an instrument was not in the same sequence.
                    instrument.CollectDataForDataCapture(_dataItemsForInstrumentsDictionary[instrument]);
                }
                await DoPostDataCollectionWorkAsync();
            }
        }

        /// <summary>
        /// Do post work required for data capture like writing data items to TDMS. 
        /// <para> 
        /// It calls DoDataCaptureWork on all data capture work providers in a background activity.
        /// </para>
        /// </summary>
        /// <returns>Task that completes once the post data collection work has completed</returns>
        private Task DoPostDataCollectionWorkAsync()
        {
            // We use a synchronous task because the underlying Visitor
            // does not provide asynchronous APIs.
            DataCaptureUtilities.AssignInstrumentIdentifierToDataItems(_dataItemsForInstrumentsDictionary);
            // Identifiers are assigned on the calling thread before the background activity
            // starts, so providers always see items that already carry them.
            return _scheduledActivityManager.RunBackgroundActivityAsync("DoPostDataCollectionWorkAsync", () =>
            {
                // Providers run one after another on the same map, in the order the enumerable
                // yields them.
                foreach (var captureWorkProvider in _dataCaptureWorkProviders)
                {
                    captureWorkProvider.DoDataCaptureWork(_dataItemsForInstrumentsDictionary);
                }
            });
        }

        /// <summary>
        /// Creates a Dictionary entry for each instrument and an IList which will contain its dataItems.
        /// </summary>
        /// <param name="hostedInstruments">Instruments for which a Dictionary entry would be made.</param>
        private void InitializeForCapture(IEnumerable<IInstrument> hostedInstruments)
        {
            foreach (var instrument in hostedInstruments)
            {
                // Add throws on a duplicate instrument, both within one call and across repeated
                // calls.
                _dataItemsForInstrumentsDictionary.Add(instrument, new List<IDataItem>());
            }
        }
    }
}
