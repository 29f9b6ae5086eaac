using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework;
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

            Assert.Equal(
                new[] { InstrumentState.Updated, InstrumentState.Queried, InstrumentState.Started },
                Walk(manager, InstrumentState.Stopped, InstrumentState.Started));
            Assert.Equal(new[] { InstrumentState.Queried }, Walk(manager, InstrumentState.Stopped, InstrumentState.Queried));
        }

        [Fact]
        public void ResetAndMonitorModeChangeHaveTheirOwnSteps()
        {
            var manager = CreateTransitionManager();

            Assert.Equal(new[] { InstrumentState.InitializedAndReset },
                Walk(manager, InstrumentState.Closed, InstrumentState.InitializedAndReset));
            Assert.Equal(new[] { InstrumentState.MonitorModeChanged, InstrumentState.Queried },
                Walk(manager, InstrumentState.Initialized, InstrumentState.Queried, firstGoal: InstrumentState.MonitorModeChanged));
        }

        [Fact]
        public void ErroredIsReachableFromAnyStateButLeadsNowhere()
        {
            var manager = CreateTransitionManager();

            Assert.Equal(InstrumentState.Errored,
                manager.CreateStateTransition(InstrumentState.Started, InstrumentState.Errored, true, MonitorMode.Standalone, false).NextState);
            Assert.Throws<ArgumentException>(() =>
                manager.CreateStateTransition(InstrumentState.Errored, InstrumentState.Initialized, false, MonitorMode.Standalone, false));
            Assert.Throws<ArgumentException>(() =>
                manager.CreateStateTransition(InstrumentState.Queried, InstrumentState.Unknown, false, MonitorMode.Standalone, false));
            Assert.Throws<ArgumentException>(() =>
                manager.CreateStateTransition(InstrumentState.Unknown, InstrumentState.Shutdown, false, MonitorMode.Standalone, false));
        }

        private static List<InstrumentState> Walk(
            InstrumentStateTransitionManager<IInstrumentMemento, IDriverOperations> manager,
            InstrumentState from,
            InstrumentState goal,
            InstrumentState? firstGoal = null)
        {
            var route = new List<InstrumentState>();
            var state = from;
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

        private static InstrumentStateTransitionManager<IInstrumentMemento, IDriverOperations> CreateTransitionManager()
        {
            var sequencer = new SynchronousWorkSequencer();
            return new InstrumentStateTransitionManager<IInstrumentMemento, IDriverOperations>(
                new RecordingOperations(), new UpdateActionCollection(), null, null, null, null,
                sequencer, new SynchronousPollTimer(sequencer), null, null, new NullInstrument());
        }

        private sealed class RecordingOperations : IInstrumentOperations<IInstrumentMemento, IDriverOperations>
        {
            public List<string> Calls { get; } = new List<string>();
            public IDriverOperations DriverOperations => null;
            public IInstrumentNotificationCollection NotificationCollection => null;
            public ITaskNameProvider TaskNameProvider { get; set; }
            public IWorkObserver InstrumentWorkObserver { get; set; }
            public bool Validated => true;
            public bool StoppingFromMonitorModeChange { get; set; }
            public void Initialize(IInstrumentMemento instrumentMemento, bool reset) => Calls.Add(nameof(Initialize));
            public void Start(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(Start));
            public void Stop(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(Stop));
            public void ValidateConfiguration(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(ValidateConfiguration));
            public void ClearConfiguration(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(ClearConfiguration));
            public void InvalidateConfiguration() => Calls.Add(nameof(InvalidateConfiguration));
            public void Close(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(Close));
            public void Abort(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(Abort));
            public void UpdateConfiguration(IInstrumentMemento instrumentMemento, IUpdateInformation updateInformation) => Calls.Add(nameof(UpdateConfiguration));
            public bool ShouldClearConfiguration(IUpdateInformation updateInformation) => false;
            public void QueryConfiguration(IInstrumentMemento instrumentMemento) => Calls.Add(nameof(QueryConfiguration));
            public IDisposable EnterBatchScope(IInstrumentMemento memento) => null;
            public bool ShouldStartAfterMonitorModeChange(IInstrumentMemento memento) => false;
        }
    }
}
