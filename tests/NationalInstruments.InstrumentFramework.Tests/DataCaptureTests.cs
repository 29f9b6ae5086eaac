/*
 * Runs a data capture over fake instruments through the CSV or TDMS work provider and reads back
 * what was written. Each test works in its own temporary directory, which Dispose deletes with
 * everything in it. CreateInstrument builds an instrument whose collection callback adds, in this
 * order, its configuration, a waveform, statistics headers with one statistics row, and a scalar,
 * then any extra items the test asks for. Expected CSV rows are built with the current culture's
 * list separator, the same one the files use. ActivityManager runs foreground activities inline
 * and background ones on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.DataCapture;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.Tdms;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public sealed class DataCaptureTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so no test sees another's files.
        /// </summary>
        private readonly string _directory = Directory.CreateTempSubdirectory("DataCaptureTests").FullName;
        private readonly string _separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        public void Dispose()
        {
            Directory.Delete(_directory, true);
        }

        [Fact]
        public async Task CaptureWritesACsvPerGroupAndTheConfigurationJsonOfEachInstrument()
        {
            // Both instruments share the name Scope, so the second one's files carry the " (2)"
            // suffix.
            var first = CreateInstrument("Scope", "{\"id\":1}", new[] { 0.5, 1.0, 1.5 }, "Dev1/ai0");
            var second = CreateInstrument("Scope", "{\"id\":2}", new[] { 2.5 }, "Dev2/ai0");

            // The second argument is the TDMS path and the third the CSV prefix; only the prefix
            // is set here, so only CSV and JSON files appear.
            var capture = DataCaptureUtilities.CreateDataCapture(new ActivityManager(), null, "Run",
                new[] { DataCaptureUtilities.CreateCsvDataCaptureWorkProvider(_directory, "Run") });
            await capture.CaptureDataAsync(new[] { first, second });

            // File names follow "<prefix> <instrument><group separator><group><extension>", for
            // example "Run Scope (2)" followed by the separator and "Waveforms.csv".
            string Path(string instrument, string group, string extension) =>
                System.IO.Path.Combine(_directory, $"Run {instrument}{Strings.DataCaptureGroupNameSeparator}{group}{extension}");
            Assert.Equal(6, Directory.GetFiles(_directory).Length);
            Assert.Equal("{\"id\":1}", File.ReadAllText(Path("Scope", Strings.SFPConfiguration, ".json")).Trim());
            Assert.Equal("{\"id\":2}", File.ReadAllText(Path("Scope (2)", Strings.SFPConfiguration, ".json")).Trim());

            var waveformLines = File.ReadAllLines(Path("Scope", "Waveforms", ".csv"));
            // The waveform file has a metadata section (a header row, then one row per waveform),
            // a blank line, then a data section with the channel row and one sample per line; 1.0
            // is written as "1".
            Assert.Equal(
                new[]
                {
                    Strings.MetaData,
                    Row(Strings.PhysicalChannel, Strings.StartTime, Strings.SampleInterval, Strings.SampleCount),
                    Row("Dev1/ai0", StartTime.ToString(DataCaptureUtilities.DateTimeFormat), "0.001", "3"),
                    string.Empty,
                    Strings.Data,
                    "Dev1/ai0",
                    "0.5",
                    "1",
                    "1.5"
                },
                waveformLines);
            // Row 2 is the second instrument's only metadata row, with its sample count of 1.
            Assert.Equal(Row("Dev2/ai0", StartTime.ToString(DataCaptureUtilities.DateTimeFormat), "0.001", "1"),
                File.ReadAllLines(Path("Scope (2)", "Waveforms", ".csv"))[2]);

            var statisticsLines = File.ReadAllLines(Path("Scope", "Statistics", ".csv"));
            Assert.Equal(Strings.Data, statisticsLines[0]);
            Assert.Equal(Row(Strings.Headers, "ai0 Voltage"), statisticsLines[1]);
            Assert.Equal(Row(Strings.Channel, "ai0"), statisticsLines[2]);
            Assert.Equal(Row(Strings.Count, "3"), statisticsLines[10]);
        }

        [Fact]
        public async Task CaptureWritesTheGroupsAndChannelsToTdms()
        {
            var tdmsPath = Path.Combine(_directory, "capture.tdms");
            // Here the CSV prefix is null and the TDMS path goes both to the capture and to its
            // provider, so everything lands in one TDMS file.
            var capture = DataCaptureUtilities.CreateDataCapture(new ActivityManager(), tdmsPath, null,
                new[] { DataCaptureUtilities.CreateTdmsDataCaptureWorkProvider(null, tdmsPath) });
            await capture.CaptureDataAsync(new[]
            {
                CreateInstrument("Scope", "{}", new[] { 0.5, 1.0 }, "Dev1/ai0"),
                CreateInstrument("Meter", "{}", new[] { 2.5 }, "Dev2/ai0")
            });

            using var file = new TdmsFile(tdmsPath, new TdmsFileOptions(TdmsFileFormat.Version2018, TdmsFileAccess.Read));
            // Maps each group name to its channels by name, so the asserts can reach a channel
            // directly.
            var groups = file.GetChannelGroups().ToDictionary(g => g.Name, g => g.GetChannels().ToDictionary(c => c.Name));
            Assert.Equal(new[] { "0.5", "1" }, groups[Strings.AnalogWaveform]["Dev1/ai0"].Values);
            Assert.Equal(new[] { "2.5" }, groups[Strings.AnalogWaveform]["Dev2/ai0"].Values);
            // The waveform's interval and unit description are stored as channel properties.
            Assert.Equal("0.001", groups[Strings.AnalogWaveform]["Dev1/ai0"].Properties["wf_increment"]);
            Assert.Equal("Volts", groups[Strings.AnalogWaveform]["Dev1/ai0"].Properties["NI_UnitDescription"]);
            // The headers of the second instrument are not written again into the group.
            Assert.Equal(9, groups["Statistics"][Strings.Headers].Values.Count);
            // The statistics values are strings, so their channel is a string channel, while the
            // unannotated Temperature scalar lands in the tabular data group as a double channel.
            Assert.Equal(TdmsDataType.String, groups["Statistics"]["ai0 Voltage"].DataType);
            Assert.Equal(TdmsDataType.DoubleFloat, groups[Strings.TabularData]["Temperature"].DataType);
            // The configuration channel for the instrument named Scope is called "Scope ()".
            Assert.Equal("{}", groups[Strings.SFPConfigurations]["Scope ()"].Values.Single());
        }

        [Fact]
        public async Task ItemsOfOneMetadataHeaderGroupShareOneHeaderRow()
        {
            // Both waveforms carry the same metadata header group, so they share one header row
            // and sit side by side in the data section.
            var instrument = CreateInstrument("Scope", "{}", new[] { 1.0 }, "Dev1/ai0", items =>
                items.Add(CreateWaveformItem("Dev1/ai1", new[] { 2.0, 3.0 })));

            await DataCaptureUtilities.CreateDataCapture(new ActivityManager(), null, "Run",
                new[] { DataCaptureUtilities.CreateCsvDataCaptureWorkProvider(_directory, "Run") }).CaptureDataAsync(new[] { instrument });

            var lines = File.ReadAllLines(Path.Combine(_directory, $"Run Scope{Strings.DataCaptureGroupNameSeparator}Waveforms.csv"));
            Assert.Equal(Row(Strings.PhysicalChannel, Strings.StartTime, Strings.SampleInterval, Strings.SampleCount), lines[1]);
            Assert.StartsWith(Row("Dev1/ai0", ""), lines[2]);
            Assert.StartsWith(Row("Dev1/ai1", ""), lines[3]);
            Assert.Equal(new[] { Row("Dev1/ai0", "Dev1/ai1"), Row("1", "2"), Row("", "3") }, lines.Skip(6));
        }

        [Fact]
        public async Task ACellHoldingTheListSeparatorOrAQuoteIsQuoted()
        {
            // The first channel name holds the list separator and the second holds quotes.
            var instrument = CreateInstrument("Scope", "{}", new[] { 1.0 }, $"Dev1/ai0{_separator}ai1", items =>
                items.Add(CreateWaveformItem("Dev1/\"ai2\"", new[] { 2.0 })));

            await DataCaptureUtilities.CreateDataCapture(new ActivityManager(), null, "Run",
                new[] { DataCaptureUtilities.CreateCsvDataCaptureWorkProvider(_directory, "Run") }).CaptureDataAsync(new[] { instrument });

            var lines = File.ReadAllLines(Path.Combine(_directory, $"Run Scope{Strings.DataCaptureGroupNameSeparator}Waveforms.csv"));
            // The first cell is wrapped in quotes; in the second, each inner quote is doubled and
            // the whole cell is quoted too.
            Assert.Equal(Row($"\"Dev1/ai0{_separator}ai1\"", "\"Dev1/\"\"ai2\"\"\""), lines[6]);
            Assert.Equal(Row("1", "2"), lines[7]);
        }

        [Fact]
        public async Task EachConfigurationItemOfAnInstrumentGetsItsOwnJsonFile()
        {
            var instrument = CreateInstrument("Scope", "{\"id\":1}", new[] { 1.0 }, "Dev1/ai0", items =>
            {
                // A second item annotated as a configuration gets a JSON file of its own next to
                // the instrument's configuration file.
                var plugInConfiguration = new ScalarDataItem<string>("Plug-in", "{\"id\":2}");
                plugInConfiguration.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.Configuration, "{\"id\":2}"));
                items.Add(plugInConfiguration);
            });

            await DataCaptureUtilities.CreateDataCapture(new ActivityManager(), null, "Run",
                new[] { DataCaptureUtilities.CreateCsvDataCaptureWorkProvider(_directory, "Run") }).CaptureDataAsync(new[] { instrument });

            var prefix = Path.Combine(_directory, $"Run Scope{Strings.DataCaptureGroupNameSeparator}{Strings.SFPConfiguration}");
            Assert.Equal("{\"id\":1}", File.ReadAllText(prefix + ".json").Trim());
            // The second file takes the " (2)" suffix on the group name, before the extension.
            Assert.Equal("{\"id\":2}", File.ReadAllText(prefix + " (2).json").Trim());
        }

        [Fact]
        public async Task ItemWithoutItsGroupFailsTheCapture()
        {
            // This tabular item has no group annotation, so the capture cannot place it and fails
            // with an ArgumentException.
            var instrument = CreateInstrument("Scope", "{}", new[] { 1.0 }, "Dev1/ai0", items =>
                items.Add(new TabularDataItem("Orphan", new object[] { 1 })));

            var capture = DataCaptureUtilities.CreateDataCapture(new ActivityManager(), null, "Run",
                new[] { DataCaptureUtilities.CreateCsvDataCaptureWorkProvider(_directory, "Run") });

            await Assert.ThrowsAsync<ArgumentException>(() => capture.CaptureDataAsync(new[] { instrument }));
        }

        [Fact]
        public async Task NothingIsCollectedWithoutATdmsPathOrACsvPrefix()
        {
            var collected = false;
            var instrument = CreateInstrument("Scope", "{}", new[] { 1.0 }, "Dev1/ai0", items => collected = true);

            // With neither a TDMS path nor a CSV prefix, the instrument's collection callback must
            // never run, no items are kept and no files are made.
            var capture = DataCaptureUtilities.CreateDataCapture(new ActivityManager(), null, null,
                new[] { DataCaptureUtilities.CreateCsvDataCaptureWorkProvider(_directory, null) });
            await capture.CaptureDataAsync(new[] { instrument });

            Assert.False(collected);
            Assert.Empty(capture.GetDataItemsForInstrument(instrument));
            Assert.Empty(Directory.GetFiles(_directory));
        }

        /// <summary>
        /// A fixed UTC start lets the expected metadata rows format the same time with the
        /// capture's own date format.
        /// </summary>
        private static readonly PrecisionDateTime StartTime = PrecisionDateTime.FromDateTime(new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc));

        private string Row(params string[] cells) => string.Join(_separator, cells);

        /// <summary>
        /// An instrument whose capture gives its configuration, a waveform, statistics and a scalar.
        /// </summary>
        private static IInstrument CreateInstrument(string name, string configuration, double[] samples, string source, Action<IList<IDataItem>> collectMore = null)
        {
            // The fake memento exposes Name and Configuration through CurrentValue; the capture
            // uses these for the file names and the JSON contents.
            var memento = Fake<IInstrumentMemento>.Create(
                ("Name", Fake<IStringAttribute>.Create(("CurrentValue", name))),
                ("Configuration", Fake<IStringAttribute>.Create(("CurrentValue", configuration))));
            // The variable is declared before it is assigned so the lambda below can pass the
            // finished instrument to CollectInstrumentConfigurationData.
            IInstrument instrument = null;
            instrument = Fake<IInstrument>.Create(
                ("Memento", memento),
                ("DeviceListInformation", new DeviceListInformation(null, "{}", false)),
                ("CollectDataForDataCapture", (Action<IList<IDataItem>>)(items =>
                {
                    DataCaptureUtilities.CollectInstrumentConfigurationData(instrument, items);
                    items.Add(CreateWaveformItem(source, samples));
                    // The header annotation's value, Statistics, ties the headers item and the
                    // statistics row to one another.
                    var header = new KeyValuePair<AnnotationKey, string>(AnnotationKey.Header, "Statistics");
                    DataCaptureUtilities.CreateAndAddStatisticsHeadersDataItem(header, items, "Statistics");
                    var statistics = new TabularDataItem("ai0 Voltage", new object[] { "ai0", "Voltage", "1", "1", "1", "1", "0", "0", "3" });
                    statistics.Annotations.Add(header);
                    // This data group annotation decides which CSV file and which TDMS group the
                    // row goes to.
                    statistics.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.GroupIdentifierForData, "Statistics"));
                    items.Add(statistics);
                    items.Add(new ScalarDataItem<double>("Temperature", 21.5));
                    // Extra items come after the standard ones, so the tests' line indices stay
                    // the same.
                    collectMore?.Invoke(items);
                })));
            return instrument;
        }

        private static AnalogWaveformDataItem CreateWaveformItem(string source, double[] samples)
        {
            var waveform = AnalogWaveform<double>.FromArray1D(samples);
            // The 0.001 s interval and the Volts unit show up in the CSV metadata and as the TDMS
            // wf_increment and NI_UnitDescription properties.
            waveform.PrecisionTiming = PrecisionWaveformTiming.CreateWithRegularInterval(PrecisionTimeSpan.FromSeconds(0.001), StartTime);
            waveform.UnitDescription = "Volts";
            var item = new AnalogWaveformDataItem(source, waveform);
            // The same name serves as both the data group and the metadata header group, so
            // waveforms share one file and one header row.
            item.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.GroupIdentifierForData, "Waveforms"));
            item.Annotations.Add(new KeyValuePair<AnnotationKey, string>(AnnotationKey.GroupIdentifierForMetadataHeader, "Waveforms"));
            return item;
        }

        /// <summary>
        /// Runs the background activities on the thread pool.
        /// </summary>
        private sealed class ActivityManager : IScheduledActivityManager
        {
            /// <summary>
            /// Reporting that this is not the UI thread keeps the capture from expecting UI
            /// dispatching.
            /// </summary>
            public bool IsUIThread => false;

            /// <summary>
            /// Affinities, priority and name are ignored, and the activity runs inline on the
            /// caller.
            /// </summary>
            public Task RunActivityAsync(ActivityResourceAffinities affinities, int priority, string name, Func<Task> activity) => activity();

            public Task RunBackgroundActivityAsync(string name, Action activity) => Task.Run(activity);

            public Task<T> RunBackgroundActivityAsync<T>(string name, Func<Task<T>> activity) => Task.Run(activity);
        }
    }
}
