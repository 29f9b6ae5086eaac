/*
 * Gathers the data items reported for all instruments into one set and writes them to a single
 * TDMS file. It sends each item to one visitor, created with the size of that set.
 */
using NationalInstruments.Composition;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.DataCapture.Internal
{
    /// <summary>
    /// The data capture work provider used in the application.
    /// </summary>
    internal sealed class NcgTdmsDataCaptureWorkProvider : IDataCaptureWorkProvider
    {
        private readonly ICompositionHost _host;
        private readonly string _tdmsFilePath;

        /// <summary>
        /// Creates a new instance of <see cref="NcgTdmsDataCaptureWorkProvider"/>.
        /// </summary>
        public NcgTdmsDataCaptureWorkProvider(ICompositionHost host, string tdmsFilePath)
        {
            _host = host;
            _tdmsFilePath = tdmsFilePath;
        }

        /// <inheritdoc />
        public void DoDataCaptureWork(IDictionary<IInstrument, IList<IDataItem>> dataItemsForInstrumentsDictionary)
        {
            // The HashSet drops an item listed under several instruments, so each item is visited
            // once and the count matches the visits. For example, A: [x, y] and B: [y] gives 2.
            var die = new HashSet<IDataItem>();
            foreach (var entry in dataItemsForInstrumentsDictionary)
            {
                die.AddRange(entry.Value);
            }

            // With no items, no visitor is created, so no file is created or replaced.
            if (die.Count == 0)
            {
                return;
            }

            // The visitor closes its file after it has seen die.Count items.
            var visitor = new NcgTdmsDataCaptureVisitor(_host, _tdmsFilePath, die.Count);

            foreach (var dataItem in die)
            {
                dataItem.Accept(visitor);
            }
        }
    }
}
