/*
 * Gathers data items from the hosted instruments and writes them to a TDMS file, to CSV and JSON
 * files, or to both. CollectDataItems resets the per-capture state, gives each instrument a unique
 * identifier and asks every instrument to fill its own list, counting those that start collecting.
 * The nested observer decrements that shared counter on each instrument's completion. When the
 * counter reaches zero, it stamps instrument identifiers onto the items and schedules background
 * work for TDMS and/or CSV output, with DataCapture as the observer of that work. If no instrument
 * starts collecting, the post-capture action runs at once.
 */
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.InstrumentFramework.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Utility to captures Data Items to a TDMS file and/or to CSV files.
    /// </summary>
    public sealed class DataCapture : IWorkObserver
    {
        /// <summary>
        /// Holds each instrument's deduplicated, sanitized name. It is not cleared between
        /// captures: entries for instruments seen again are overwritten.
        /// </summary>
        private readonly IDictionary<IInstrument, string> instrumentIdForInstrumentMap = new Dictionary<IInstrument, string>();
        /// <summary>
        /// Only the TDMS work uses this. Because it is a set, an item that appears in more than one
        /// instrument's list is written once.
        /// </summary>
        private ISet<IDataItem> dataCaptureDataItems = new HashSet<IDataItem>();
        /// <summary>
        /// Holds one list per hosted instrument, which the instrument fills during collection. It
        /// is replaced on each capture so lists from an earlier capture are not reused.
        /// </summary>
        private IDictionary<IInstrument, IList<IDataItem>> dataItemsForInstrumentsDictionary = new Dictionary<IInstrument, IList<IDataItem>>();
        /// <summary>
        /// Counts the instruments whose collection is still outstanding. It is raised here and
        /// lowered by the nested observer.
        /// </summary>
        private int numberOfInstrumentsThatCollectDataItems = 0;
        private ICompositionHost host;
        private IWorkSequencer workSequencer;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCapture"/> class.
        /// </summary>
        /// <param name="host">Host to perform work.</param>
        /// <param name="workSequencer">The work sequencer to send work.</param>
        public DataCapture(ICompositionHost host, IWorkSequencer workSequencer)
        {
            this.host = host;
            this.workSequencer = workSequencer;
        }

        /// <summary>
        /// Gets or sets the data capture directory.
        /// </summary>
        public string DataCaptureDirectory { get; set; }

        /// <summary>
        /// Gets or sets the post capture action.
        /// </summary>
        public Action PostCaptureAction { get; set; }

        /// <summary>
        /// Gets or sets the path to TDMS file.
        /// </summary>
        public string PathToTdmsFile { get; set; }

        /// <summary>
        /// Gets or sets the CSV file prefix.
        /// </summary>
        public string CsvFilePrefix { get; set; }

        /// <summary>
        /// Collects the data items for a list of hosted instruments.
        /// </summary>
        /// <param name="hostedInstruments">Hosted instruments.</param>
        public void CollectDataItems(IEnumerable<IInstrument> hostedInstruments)
        {
            // This must run before the loop, because the loop indexes
            // dataItemsForInstrumentsDictionary by instrument and would throw KeyNotFoundException
            // for an instrument with no entry.
            InitializeForCapture(hostedInstruments);

            // With neither a TDMS path nor a CSV prefix, nothing is collected and the counter
            // stays at zero.
            if (!string.IsNullOrEmpty(PathToTdmsFile) || !string.IsNullOrEmpty(CsvFilePrefix))
            {
                // If capture only happens to the TDMS and CSV, then do the processing in the background of another work item
                var workObserver = new CollectDataItemsWorkObserver(this);
                // One observer is shared by all instruments. Its completion callback does nothing
                // further until the counter has dropped to zero.
                foreach (var hostedInstrument in hostedInstruments)
                {
                    // Only instruments that return true are counted, so the count reaches zero
                    // only after each of them has reported completion or an exception once.
                    if (hostedInstrument.TryCollectDataItems(workObserver, dataItemsForInstrumentsDictionary[hostedInstrument]))
                    {
                        numberOfInstrumentsThatCollectDataItems++;
                    }
                }
            }

            // Must appear after checking if hostedInstrument.CollectDataItem
            if (numberOfInstrumentsThatCollectDataItems == 0)
            {
                // When no instrument started collecting, no observer callback will arrive, so
                // completion is signalled here directly.
                OnWorkComplete();
            }
        }

        /// <summary>
        /// Action to perform when work has completed.
        /// </summary>
        public void OnWorkComplete()
        {
            // The null-conditional call lets a capture without a post action finish quietly.
            PostCaptureAction?.Invoke();
        }

        /// <summary>
        /// Not used.
        /// </summary>
        public void OnWorkCanceled()
        {
        }

        /// <summary>
        /// Handles the specified exception.
        /// </summary>
        /// <remarks>Error message must be handled on the UI thread.</remarks>
        /// <param name="exception">The exception to handle.</param>
        public void OnWorkException(AggregateException exception)
        {
            // Handle rethrows an AggregateException holding any inner exceptions for which the
            // predicate returns false.
            exception.Handle(ex =>
            {
                if (ex is UnauthorizedAccessException || ex is IOException)
                {
                    // The folder shown in the message is taken from PathToTdmsFile.
                    NIMessageBox.Show(string.Format(Strings.DataCaptureIOError, LongPath.GetDirectoryName(PathToTdmsFile)));
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Builds one background work item. It merges every instrument's list into the set and
        /// passes each item to a TDMS visitor sized by the item count; nothing is written when no
        /// items were collected.
        /// </summary>
        private IReadOnlyList<WorkItem> GetCaptureTdmsDataWorkItems()
        {
            return new List<WorkItem>()
            {
                WorkItem.CreateBackgroundWorkItem(() =>
                {
                    foreach (var dataItemPair in dataItemsForInstrumentsDictionary)
                    {
                        dataCaptureDataItems.AddRange(dataItemPair.Value);
                    }

                    if (dataCaptureDataItems.Count > 0)
                    {
                        TdmsCaptureDataVisitor tdmsCaptureDataVisitor = new TdmsCaptureDataVisitor(host, PathToTdmsFile, dataCaptureDataItems.Count);
                        foreach (IDataItem dataItem in dataCaptureDataItems)
                        {
                            dataItem.Accept(tdmsCaptureDataVisitor);
                        }
                    }
                }),
            };
        }

        private IReadOnlyList<WorkItem> GetCaptureCsvWorkItems()
        {
            return new List<WorkItem>()
            {
                WorkItem.CreateBackgroundWorkItem(() =>
                {
                    // Items with a Configuration annotation go to JSON files and all others go to
                    // CSV, so configuration text is not written as CSV columns.
                    foreach (var dataItemPair in dataItemsForInstrumentsDictionary)
                    {
                        List<IDataItem> configurationDataItemsForInstrument = new List<IDataItem>();
                        List<IDataItem> csvDataItemsForInstrument = new List<IDataItem>();
                        foreach (var dataItem in dataItemPair.Value)
                        {
                            if (dataItem.GetAnnotation(AnnotationKey.Configuration) == null)
                            {
                                csvDataItemsForInstrument.Add(dataItem);
                            }
                            else
                            {
                                configurationDataItemsForInstrument.Add(dataItem);
                            }
                        }

                        CaptureConfigurationJson(configurationDataItemsForInstrument);
                        CaptureCsvData(csvDataItemsForInstrument);
                    }
                }),
            };
        }

        private void CaptureConfigurationJson(IEnumerable<IDataItem> configurationDataItemsForInstrument)
        {
            if (configurationDataItemsForInstrument.Any())
            {
                foreach (var configurationDataItem in configurationDataItemsForInstrument)
                {
                    var instrumentId = configurationDataItem.GetAnnotation(AnnotationKey.InstrumentIdentifier);
                    // The file name is the prefix, a space, the instrument identifier, the
                    // separator, the configuration resource name and ".json". Because append is
                    // false, a later configuration item for the same instrument overwrites the
                    // earlier file.
                    using (var streamWriter = new StreamWriter(
                        Core.IO.LongPath.Combine(
                            DataCaptureDirectory,
                            CsvFilePrefix + " " + instrumentId + Strings.DataCaptureGroupNameSeparator + Strings.SFPConfiguration + DataCaptureUtilities.JsonFileExtension),
                            append: false))
                    {
                        streamWriter.WriteLine(configurationDataItem.GetAnnotation(AnnotationKey.Configuration));
                    }
                }
            }
        }

        private void CaptureCsvData(IEnumerable<IDataItem> csvDataItemsForInstrument)
        {
            if (csvDataItemsForInstrument.Any())
            {
                // A new visitor is made per instrument. Disposing it at the end of the using block
                // disposes its builders, which releases that instrument's CSV files before the
                // next instrument is processed.
                using (var csvCaptureDataVisitor = new CsvCaptureDataVisitor(DataCaptureDirectory, CsvFilePrefix))
                {
                    foreach (var dataItem in csvDataItemsForInstrument)
                    {
                        dataItem.Accept(csvCaptureDataVisitor);
                    }
                }
            }
        }

        private void InitializeForCapture(IEnumerable<IInstrument> hostedInstruments)
        {
            // Fresh collections for each capture keep items from an earlier run out of this one.
            dataCaptureDataItems = new HashSet<IDataItem>();
            dataItemsForInstrumentsDictionary = new Dictionary<IInstrument, IList<IDataItem>>();
            foreach (var hostedInstrument in hostedInstruments)
            {
                dataItemsForInstrumentsDictionary.Add(hostedInstrument, new List<IDataItem>());
            }

            CreateInstrumentIdentifierMap(hostedInstruments);
        }

        private void CreateInstrumentIdentifierMap(IEnumerable<IInstrument> hostedInstruments)
        {
            // The InvariantCulture comparer is case-sensitive, so "Scope" and "scope" count as
            // different names.
            var instrumentNamesUsed = new HashSet<string>(StringComparer.InvariantCulture);
            foreach (var instrument in hostedInstruments)
            {
                // Invalid file-name characters are replaced before deduplication, so names that
                // differ only in those characters can collide and get a suffix.
                var baseInstrumentName = DataCaptureUtilities.RemoveInvalidCharacters(instrument.Memento.Name.CurrentValue);
                int instrumentNameCount = 1;
                var instrumentName = baseInstrumentName;
                // Three instruments named "Scope" become "Scope", "Scope (2)" and "Scope (3)". For
                // the third, "Scope" and then "Scope (2)" are found already used, and the count
                // rises to 3.
                while (instrumentNamesUsed.Contains(instrumentName))
                {
                    instrumentName = string.Format("{0} ({1})", baseInstrumentName, ++instrumentNameCount);
                }

                instrumentNamesUsed.Add(instrumentName);
                instrumentIdForInstrumentMap[instrument] = instrumentName;
            }
        }

        /// <summary>
        /// Collects the metadata about the instruments that exported data. This metadata will be
        /// written to the data file along with data items to associate data items to their instruments.
        /// </summary>
        private void AssignInstrumentIdentifierToDataItems()
        {
            foreach (var dataItemPair in dataItemsForInstrumentsDictionary)
            {
                // Every key here was mapped by CreateInstrumentIdentifierMap in the same
                // InitializeForCapture call, so the lookup finds it.
                var instrumentIdentifier = instrumentIdForInstrumentMap[dataItemPair.Key];
                foreach (var dataItem in dataItemPair.Value)
                {
                    // The CSV visitor reads this annotation to choose the file, so it must be
                    // added before any writing is scheduled.
                    dataItem.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.InstrumentIdentifier, instrumentIdentifier));
                }
            }
        }

        /// <summary>
        /// Forwarded once per counted instrument; it ties the end of each instrument's collection
        /// to the shared counter.
        /// </summary>
        private class CollectDataItemsWorkObserver : IWorkObserver
        {
            private readonly DataCapture dataCapture;

            public CollectDataItemsWorkObserver(DataCapture dataCapture)
            {
                this.dataCapture = dataCapture;
            }

            public void OnWorkCanceled()
            {
            }

            public void OnWorkComplete()
            {
                dataCapture.numberOfInstrumentsThatCollectDataItems--;
                // Returns early until the last counted instrument reports.
                if (dataCapture.numberOfInstrumentsThatCollectDataItems > 0)
                {
                    return;
                }

                // Identifiers are stamped before scheduling so both the TDMS and the CSV writers
                // see them.
                dataCapture.AssignInstrumentIdentifierToDataItems();

                if (!string.IsNullOrEmpty(dataCapture.PathToTdmsFile))
                {
                    // Passing the outer instance as observer routes write completion to
                    // PostCaptureAction and write errors to its IO error handling.
                    dataCapture.workSequencer.ScheduleWorkItems(dataCapture.GetCaptureTdmsDataWorkItems(), dataCapture);
                }

                if (!string.IsNullOrEmpty(dataCapture.CsvFilePrefix))
                {
                    dataCapture.workSequencer.ScheduleWorkItems(dataCapture.GetCaptureCsvWorkItems(), dataCapture);
                }
            }

            public void OnWorkException(AggregateException exception)
            {
                // An exception still counts as this instrument finishing, so the counter can reach
                // zero and writing can be scheduled; the error is then handled by the outer
                // instance.
                OnWorkComplete();
                dataCapture.OnWorkException(exception);
            }
        }
    }
}
