/*
 * Exercises the instrument state machine and the instrument built around it. Walk asks the
 * transition manager for one transition at a time toward a goal, follows each NextState, and
 * returns the states passed, so route tests compare lists. Other tests schedule a transition's
 * work items, or let an instrument schedule its own, on a synchronous sequencer and run them with
 * RunAllWorkItems. They then inspect the operations recorded by RecordingOperations and the member
 * calls recorded by Fake proxies. PluginInstrument gets a test's recording operations through a
 * thread-static field that is filled while its base constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class InstrumentLifecycleTests
    {
        [Fact]
        public void StatesWalkFromUnknownToStartedAndOnToShutdown()
        {
            var manager = CreateTransitionManager();

            // From Unknown, the route to Started passes Initialized, Updated and Queried. From
            // Started, the route to Shutdown passes Stopped and Closed.
            Assert.Equal(
                new[] { InstrumentState.Initialized, InstrumentState.Updated, InstrumentState.Queried, InstrumentState.Started },
                Walk(manager, InstrumentState.Unknown, InstrumentState.Started));
            Assert.Equal(
                new[] { InstrumentState.Stopped, InstrumentState.Closed, InstrumentState.Shutdown },
                Walk(manager, InstrumentState.Started, InstrumentState.Shutdown));
        }

        [Fact]
        public void StoppedRestartsThroughAnUpdateAndAQuery()
        {
            var manager = CreateTransitionManager();

            // A stopped instrument restarts through Updated and Queried. When the goal is Queried
            // it gets there in one step, without Updated.
            Assert.Equal(
                new[] { InstrumentState.Updated, InstrumentState.Queried, InstrumentState.Started },
                Walk(manager, InstrumentState.Stopped, InstrumentState.Started));
            Assert.Equal(new[] { InstrumentState.Queried }, Walk(manager, InstrumentState.Stopped, InstrumentState.Queried));
        }

        [Fact]
        public void ResetAndMonitorModeChangeHaveTheirOwnSteps()
        {
            var manager = CreateTransitionManager();

            // A reset is a single step from Closed.
            Assert.Equal(new[] { InstrumentState.InitializedAndReset },
                Walk(manager, InstrumentState.Closed, InstrumentState.InitializedAndReset));
            // Aiming first at MonitorModeChanged makes that the first stop; Walk then heads for
            // Queried.
            Assert.Equal(new[] { InstrumentState.MonitorModeChanged, InstrumentState.Queried },
                Walk(manager, InstrumentState.Initialized, InstrumentState.Queried, firstGoal: InstrumentState.MonitorModeChanged));
        }

        [Fact]
        public void ErroredIsReachableFromAnyStateButLeadsNowhere()
        {
            var manager = CreateTransitionManager();

            // Errored can be entered directly from Started. The three throwing cases show that
            // Errored leads nowhere, that Unknown cannot be re-entered, and that Unknown has no
            // direct step to Shutdown.
            Assert.Equal(InstrumentState.Errored,
                manager.CreateStateTransition(InstrumentState.Started, InstrumentState.Errored, true, MonitorMode.Standalone, false).NextState);
            Assert.Throws<ArgumentException>(() =>
                manager.CreateStateTransition(InstrumentState.Errored, InstrumentState.Initialized, false, MonitorMode.Standalone, false));
            Assert.Throws<ArgumentException>(() =>
                manager.CreateStateTransition(InstrumentState.Queried, InstrumentState.Unknown, false, MonitorMode.Standalone, false));
            Assert.Throws<ArgumentException>(() =>
                manager.CreateStateTransition(InstrumentState.Unknown, InstrumentState.Shutdown, false, MonitorMode.Standalone, false));
        }

        [Fact]
        public void StartRunsTheDriverThenNotifiesAndRefusesAnInstrumentWithoutChannels()
        {
            // Both mementos have no channels. Only CanAddChannel decides whether starting is
            // allowed.
            foreach (var canAddChannel in new[] { true, false })
            {
                var operations = new RecordingOperations();
                var notifier = Fake<IInstrumentObserverNotifier>.Create();
                var memento = Fake<IInstrumentMemento>.Create(
                    (nameof(IInstrumentMemento.Channels), Enumerable.Empty<IChannel>()),
                    (nameof(IInstrumentMemento.CanAddChannel), canAddChannel));
                var sequencer = new SynchronousWorkSequencer();
                var manager = new InstrumentStateTransitionManager<IInstrumentMemento, IDriverOperations>(
                    operations, new UpdateActionCollection(), notifier, null, memento, memento,
                    sequencer, new SynchronousPollTimer(sequencer), null, null, new NullInstrument());
                var errors = new List<AggregateException>();

                var transition = manager.CreateStateTransition(InstrumentState.Queried, InstrumentState.Started, true, MonitorMode.Standalone, false);
                // Failures of the work items come back to the observer as AggregateExceptions,
                // which are collected here.
                sequencer.ScheduleWorkItems(transition.WorkItems, new CallbackWorkObserver(null, null, errors.Add));
                sequencer.RunAllWorkItems();

                var notified = ((Fake<IInstrumentObserverNotifier>)(object)notifier).Calls;
                if (canAddChannel)
                {
                    Assert.Empty(errors);
                    Assert.Equal(new[] { nameof(RecordingOperations.Start) }, operations.Calls);
                    // The driver's Start runs, and the notifier hears the transition start, the
                    // start itself and the completion, in that order.
                    Assert.Equal(new[] { "NotifyStateTransitionStarted", "NotifyStart", "NotifyStateTransitionComplete" }, notified);
                }
                else
                {
                    // The refusal surfaces as exactly one AggregateException whose flattened inner
                    // exceptions are a single InstrumentFrameworkException. The driver Start is
                    // never called.
                    Assert.IsType<InstrumentFrameworkException>(Assert.Single(Assert.Single(errors).Flatten().InnerExceptions));
                    Assert.Empty(operations.Calls);
                    Assert.DoesNotContain("NotifyStart", notified);
                }
            }
        }

        [Fact]
        public void APluginFactoryCreatesTheInstrumentAndItReachesInitialized()
        {
            var sequencer = new SynchronousWorkSequencer();

            // The cast holds because the plugin factory always builds a PluginInstrument.
            var instrument = (PluginInstrument)new PluginInstrumentFactory().CreateInstrument(Parameters(new PluginDriverFactory(), sequencer));
            var states = Fake<IInstrumentStateObserver>.Create();
            // The observer is added before RunAllWorkItems runs the scheduled work, so it sees the
            // initialization.
            instrument.AddStateObserver(states);
            sequencer.RunAllWorkItems();

            Assert.Contains(nameof(IInstrumentStateObserver.OnInitialize), ((Fake<IInstrumentStateObserver>)(object)states).Calls);
            // With no operations passed, CreateInstrumentOperations falls back to a new
            // RecordingOperations, which Recorder exposes.
            Assert.Equal(nameof(RecordingOperations.Initialize), instrument.Recorder.Calls.First());
        }

        [Fact]
        public void AMonitorModeChangeTheDebugOperationsDetectReachesTheInstrumentsRoute()
        {
            var sequencer = new SynchronousWorkSequencer();
            var operations = new MonitorModeRecordingOperations();
            // Because the instrument is constructed as stopped, running the work performs no
            // operation, which is what the Empty assertion checks.
            var instrument = new PluginInstrument(Parameters(new PluginDriverFactory(), sequencer, isStopped: true), operations);
            sequencer.RunAllWorkItems();
            Assert.Empty(operations.Calls);

            // The debug operations' workers tell the instrument, which closes and reinitializes on its way to the new mode.
            operations.MonitorModeChangeObserver.OnMonitorModeChanged(this, MonitorMode.Monitor);
            sequencer.RunAllWorkItems();

            // Initialize comes first, and the instrument has handed itself to the operations as
            // their debug information.
            Assert.Equal(nameof(RecordingOperations.Initialize), operations.Calls.First());
            Assert.Same(instrument, operations.InstrumentDebugInformation);
        }

        [Fact]
        public void ADebugDriverThatSuppressesAnErrorStopsTheInstrumentInsteadOfErroringIt()
        {
            // The only difference between the two runs is whether the driver operations answer
            // with the exception-suppression flag.
            foreach (var debugDriver in new[] { true, false })
            {
                var sequencer = new SynchronousWorkSequencer();
                var operations = new RecordingOperations { InitializeError = new TimeoutException("session in use") };

                var instrument = new PluginInstrument(Parameters(new PluginDriverFactory(debugDriver), sequencer), operations);
                sequencer.RunAllWorkItems();

                // The debug error strategy of a debug driver stops the instrument; the default one errors it, since an
                // instrument that failed to initialize cannot recover.
                Assert.Equal(debugDriver, instrument.State != InstrumentState.Errored);
                // A debug driver leaves the instrument stopped and not errored. The default driver
                // leaves it errored and not stopped.
                Assert.Equal(debugDriver, instrument.IsStopped);
            }
        }

        /// <summary>The driver operations of a driver with monitor mode.</summary>
        public interface IDebugDriverOperations : IDriverOperations, Debug.IDriverOperations
        {
        }

        /// <summary>
        /// Also implements the debug instrument operations, so the instrument fills in its
        /// observers and debug information. The test then reads those properties and calls
        /// MonitorModeChangeObserver.
        /// </summary>
        internal sealed class MonitorModeRecordingOperations : RecordingOperations, Debug.IInstrumentOperations<IInstrumentMemento>
        {
            public Debug.IMonitorModeChangeObserver MonitorModeChangeObserver { get; set; }
            public IConnectionStatusChangeObserver ConnectionStatusChangeObserver { get; set; }
            public Debug.IInstrumentDebugInformation InstrumentDebugInformation { get; set; }
            public void ChangeMonitorMode(IInstrumentMemento instrumentMemento, IUpdateInformation updateInformation) => Calls.Add(nameof(ChangeMonitorMode));
        }

        /// <summary>
        /// With debug set, the driver operations are a Fake implementing both operation interfaces,
        /// answering only GetFlagsForMonitorModeException. Otherwise they are a plain Fake whose
        /// members return defaults.
        /// </summary>
        private sealed class PluginDriverFactory : TestDriverFactory
        {
            private readonly bool _debug;

            public PluginDriverFactory(bool debug = false)
            {
                _debug = debug;
            }

            public override IDriverOperations CreateDriverOperations(IDeviceManager deviceManager, IInstrumentNotificationCollection notificationCollection, bool shouldCreateHigherPrioritySessions) =>
                _debug
                    ? Fake<IDebugDriverOperations>.Create(
                        (nameof(Debug.IDriverOperations.GetFlagsForMonitorModeException), MonitorModeExceptionFlags.RequiresExceptionSuppression))
                    : Fake<IDriverOperations>.Create();

            /// <summary>
            /// A translator with no error information providers.
            /// </summary>
            public override IExceptionTranslator CreateDriverExceptionTranslator() =>
                new DefaultDriverExceptionTranslator(
                    Enumerable.Empty<Lazy<IErrorInformationProvider, IErrorInformationProviderMetaData>>(),
                    Enumerable.Empty<Lazy<IErrorInformationProvider, IErrorInformationProviderMetaData>>());
        }

        private sealed class PluginInstrumentFactory : IInstrumentFactory
        {
            public IInstrument CreateInstrument(InstrumentConstructorParameters parameters) => new PluginInstrument(parameters);
        }

        private sealed class PluginInstrument : Instrument<IInstrumentMemento, IDriverOperations>
        {
            /// <summary>
            /// Thread-static, so tests running on other threads never see each other's operations.
            /// </summary>
            [ThreadStatic]
            private static RecordingOperations _operations;

            public PluginInstrument(InstrumentConstructorParameters parameters)
                : base(parameters)
            {
            }

            /// <summary>
            /// The argument to base is evaluated before the base constructor runs, so
            /// WithOperations stores the operations where CreateInstrumentOperations can find them
            /// during construction.
            /// </summary>
            public PluginInstrument(InstrumentConstructorParameters parameters, RecordingOperations operations)
                : base(WithOperations(parameters, operations))
            {
                // Cleared once construction is over, so later instruments on this thread fall back
                // to new RecordingOperations.
                _operations = null;
            }

            private static InstrumentConstructorParameters WithOperations(InstrumentConstructorParameters parameters, RecordingOperations operations)
            {
                _operations = operations;
                return parameters;
            }

            /// <summary>
            /// The cast holds because CreateInstrumentOperations only returns RecordingOperations.
            /// </summary>
            public RecordingOperations Recorder => (RecordingOperations)Operations;

            /// <summary>
            /// The memento has no channels but may add one, so starting is allowed. Its monitor
            /// mode and debug status are nested Fakes answering CurrentValue with Standalone and
            /// NotDebugging.
            /// </summary>
            protected override IInstrumentMemento CreateMemento(IDriverAttributeFactory driverAttributeFactory, INameValidator nameValidator, bool isDriverMemento) =>
                Fake<IInstrumentMemento>.Create(
                    (nameof(IInstrumentMemento.Channels), Enumerable.Empty<IChannel>()),
                    (nameof(IInstrumentMemento.CanAddChannel), true),
                    (nameof(IInstrumentMemento.SynchronizedAttributes), new List<IAttribute>()),
                    (nameof(IInstrumentMemento.AttributeSources), new List<IAttributeSource>()),
                    (nameof(IInstrumentMemento.MonitorMode), Fake<IEnumAttribute<MonitorMode>>.Create((nameof(IEnumAttribute<MonitorMode>.CurrentValue), MonitorMode.Standalone))),
                    (nameof(IInstrumentMemento.DebugStatus), Fake<IEnumAttribute<DebugStatus>>.Create((nameof(IEnumAttribute<DebugStatus>.CurrentValue), DebugStatus.NotDebugging))));

            protected override IInstrumentOperations<IInstrumentMemento, IDriverOperations> CreateInstrumentOperations(
                IDriverFactory driverFactory, IDriverOperations driverOperations, IInstrumentNotificationCollection notificationCollection) =>
                _operations ?? new RecordingOperations();

            protected override IConfigurationLexicon CreateConfigurationLexicon() => null;
        }

        /// <summary>
        /// Compares routes as lists. Each transition must carry at least one work item, or the step
        /// fails.
        /// </summary>
        private static List<InstrumentState> Walk(
            InstrumentStateTransitionManager<IInstrumentMemento, IDriverOperations> manager,
            InstrumentState from,
            InstrumentState goal,
            InstrumentState? firstGoal = null)
        {
            var route = new List<InstrumentState>();
            var state = from;
            // Only the first step aims at firstGoal. From then on every step aims at goal.
            var nextGoal = firstGoal ?? goal;
            while (state != goal)
            {
                var transition = manager.CreateStateTransition(state, nextGoal, false, MonitorMode.Standalone, false);
                Assert.NotEmpty(transition.WorkItems);
                state = transition.NextState;
                route.Add(state);
                nextGoal = goal;
            }

            return route;
        }

        /// <summary>
        /// Builds instrument parameters with an empty configuration string and the given stopped
        /// flag. The poll timer runs on the same sequencer as the work.
        /// </summary>
        private static InstrumentConstructorParameters Parameters(PluginDriverFactory driverFactory, SynchronousWorkSequencer sequencer, bool isStopped = false) =>
            new InstrumentConstructorParameters(
                driverFactory, new DeviceManager(driverFactory, null), sequencer, new SynchronousPollTimer(sequencer),
                string.Empty, null, isStopped, null, false, null);

        /// <summary>
        /// A manager used only to compute routes and transitions. Its work items are never run, so
        /// the null collaborators are not reached in these tests.
        /// </summary>
        private static InstrumentStateTransitionManager<IInstrumentMemento, IDriverOperations> CreateTransitionManager()
        {
            var sequencer = new SynchronousWorkSequencer();
            return new InstrumentStateTransitionManager<IInstrumentMemento, IDriverOperations>(
                new RecordingOperations(), new UpdateActionCollection(), null, null, null, null,
                sequencer, new SynchronousPollTimer(sequencer), null, null, new NullInstrument());
        }

        /// <summary>
        /// Records each operation's name in call order. Initialize and Start record the call before
        /// throwing a configured error, so a failed call still appears in Calls.
        /// </summary>
        internal class RecordingOperations : IInstrumentOperations<IInstrumentMemento, IDriverOperations>
        {
            public List<string> Calls { get; } = new List<string>();
            public IWorkObserver InstrumentWorkObserver { get; set; }
            public bool StoppingFromMonitorModeChange { get; set; }
            public Exception InitializeError { get; set; }
            public void Initialize(IInstrumentMemento instrumentMemento, bool reset)
            {
                Calls.Add(nameof(Initialize));
                if (InitializeError != null)
                {
                    throw InitializeError;
                }
            }

            public Exception StartError { get; set; }
            public void Start(IInstrumentMemento instrumentMemento)
            {
                Calls.Add(nameof(Start));
                if (StartError != null)
                {
                    throw StartError;
                }
            }

            public void Stop(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(Stop));
            public void ValidateConfiguration(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(ValidateConfiguration));
            public void ClearConfiguration(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(ClearConfiguration));
            public void InvalidateConfiguration() => Calls.Add(nameof(InvalidateConfiguration));
            public void Close(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(Close));
            public void Abort(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(Abort));
            public void UpdateConfiguration(IInstrumentMemento instrumentMemento, IUpdateInformation updateInformation) => Calls.Add(nameof(UpdateConfiguration));
            /// <summary>
            /// Fixed answers: never clear the configuration, never start after a monitor mode
            /// change, and no batch scope.
            /// </summary>
            public bool ShouldClearConfiguration(IUpdateInformation updateInformation) => false;
            public void QueryConfiguration(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(QueryConfiguration));
            public IDisposable EnterBatchScope(IInstrumentMemento memento) => null;
            public bool ShouldStartAfterMonitorModeChange(IInstrumentMemento memento) => false;
        }
    }
}
