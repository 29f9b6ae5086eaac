/*
 * Tests the debug state machine that moves an instrument between standalone, waiting, monitor and
 * control. It asks the driver for a privilege before each move into monitor or control and falls
 * back when that privilege is refused. A fake driver grants only the modes listed in GrantedModes
 * and records every request, so tests can check both the resulting mode and which privileges were
 * asked for. Two more tests poll a fake driver through the debug-mode worker and the device state
 * change watcher. They check that a reported state change arrives at the observer as a switch to
 * Monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.Debug.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class DebugModeTests
    {
        /// <summary>
        /// The machine's view of the driver: whether hardware sessions exist, and which privilege
        /// requests succeed.
        /// </summary>
        private sealed class TestDebugStateOperations : IDebugStateOperations
        {
            public bool HasActiveHardwareSessions { get; set; } = true;

            public HashSet<MonitorMode> GrantedModes { get; } = new HashSet<MonitorMode>();

            public List<MonitorMode> Requests { get; } = new List<MonitorMode>();

            public bool TryRequestDebuggingPrivilege(MonitorMode monitorMode)
            {
                Requests.Add(monitorMode);
                return GrantedModes.Contains(monitorMode);
            }
        }

        private sealed class MonitorModeChangeRecorder : IMonitorModeChangeObserver
        {
            public List<MonitorMode> Changes { get; } = new List<MonitorMode>();

            public void OnMonitorModeChanged(object sender, MonitorMode newMonitorMode) => Changes.Add(newMonitorMode);
        }

        /// <summary>
        /// Joins every mode predicate that holds with "+", so a machine in two states at once gives
        /// something like "waiting+monitor" and fails any single-name assertion.
        /// </summary>
        private static string ModeOf(DebugStateMachine machine)
        {
            var modes = new List<string>();
            if (machine.IsStandaloneMode()) modes.Add("standalone");
            if (machine.IsWaitingForSessions()) modes.Add("waiting");
            if (machine.IsMonitorMode()) modes.Add("monitor");
            if (machine.IsControlMode()) modes.Add("control");
            return string.Join("+", modes);
        }

        /// <summary>
        /// Reaches the mode the way the walk test shows: one Monitor request moves standalone to
        /// waiting, a second reaches monitor, and a Standalone request reaches control. Both
        /// privileges are granted only for the setup. The caller's grants are then restored and its
        /// request log cleared, so the test sees only what it triggers itself.
        /// </summary>
        private static DebugStateMachine MachineIn(string mode, TestDebugStateOperations operations)
        {
            var machine = new DebugStateMachine(operations);
            var granted = operations.GrantedModes.ToList();
            operations.GrantedModes.UnionWith(new[] { MonitorMode.Monitor, MonitorMode.Standalone });
            if (mode != "standalone") machine.ChangeMonitorMode(MonitorMode.Monitor);
            if (mode == "monitor" || mode == "control") machine.ChangeMonitorMode(MonitorMode.Monitor);
            if (mode == "control") machine.ChangeMonitorMode(MonitorMode.Standalone);
            operations.GrantedModes.Clear();
            operations.GrantedModes.UnionWith(granted);
            operations.Requests.Clear();
            Assert.Equal(mode, ModeOf(machine));
            return machine;
        }

        [Fact]
        public void DebugStateMachineWalksFromStandaloneThroughMonitorAndControlBackToStandalone()
        {
            var operations = new TestDebugStateOperations();
            operations.GrantedModes.UnionWith(new[] { MonitorMode.Monitor, MonitorMode.Standalone });
            var machine = new DebugStateMachine(operations);
            var walk = new List<string> { ModeOf(machine) };

            // Standalone to waiting needs no privilege, so no request is logged.
            machine.ChangeMonitorMode(MonitorMode.Monitor);
            walk.Add(ModeOf(machine));
            machine.ChangeMonitorMode(MonitorMode.Monitor);
            walk.Add(ModeOf(machine));
            machine.ChangeMonitorMode(MonitorMode.Standalone);
            walk.Add(ModeOf(machine));
            // Without hardware sessions, a Standalone request leaves control for waiting, and a
            // second one returns to standalone.
            operations.HasActiveHardwareSessions = false;
            machine.ChangeMonitorMode(MonitorMode.Standalone);
            walk.Add(ModeOf(machine));
            machine.ChangeMonitorMode(MonitorMode.Standalone);
            walk.Add(ModeOf(machine));

            Assert.Equal(new[] { "standalone", "waiting", "monitor", "control", "waiting", "standalone" }, walk);
            Assert.Equal(MonitorMode.Standalone, machine.MonitorMode);
            // Ending back in standalone leaves the debug status at Requested.
            Assert.Equal(DebugStatus.Requested, machine.DebugStatus);
            // Only the moves to monitor and to control asked the driver for a privilege.
            Assert.Equal(new[] { MonitorMode.Monitor, MonitorMode.Standalone }, operations.Requests);
        }

        [Fact]
        public void RefusedPrivilegesFallBackToMonitoringOrWaiting()
        {
            // Waiting stays waiting while the privilege is refused.
            var operations = new TestDebugStateOperations();
            var machine = MachineIn("waiting", operations);
            // Monitor is not granted, so the request from waiting fails and the machine stays put.
            machine.ChangeMonitorMode(MonitorMode.Monitor);
            Assert.Equal("waiting", ModeOf(machine));

            // Monitoring stays monitoring when control is refused but monitor is granted.
            operations = new TestDebugStateOperations();
            operations.GrantedModes.Add(MonitorMode.Monitor);
            machine = MachineIn("monitor", operations);
            machine.ChangeMonitorMode(MonitorMode.Standalone);
            Assert.Equal("monitor", ModeOf(machine));
            // The machine asks for control first and, when that is refused, asks for monitor to
            // stay there.
            Assert.Equal(new[] { MonitorMode.Standalone, MonitorMode.Monitor }, operations.Requests);

            // Monitoring waits again when both are refused.
            operations = new TestDebugStateOperations();
            machine = MachineIn("monitor", operations);
            machine.ChangeMonitorMode(MonitorMode.Standalone);
            Assert.Equal("waiting", ModeOf(machine));

            // Control falls back to monitoring when only monitor is granted, and waits when nothing is.
            operations = new TestDebugStateOperations();
            machine = MachineIn("control", operations);
            operations.GrantedModes.Add(MonitorMode.Monitor);
            // A RealTime request from control, with only monitor granted, falls back to
            // monitoring.
            machine.ChangeMonitorMode(MonitorMode.RealTime);
            Assert.Equal("monitor", ModeOf(machine));
            operations = new TestDebugStateOperations();
            machine = MachineIn("control", operations);
            machine.ChangeMonitorMode(MonitorMode.Monitor);
            Assert.Equal("waiting", ModeOf(machine));
        }

        [Fact]
        public void MonitoringWithoutHardwareSessionsWaitsForThem()
        {
            var operations = new TestDebugStateOperations();
            var machine = MachineIn("monitor", operations);
            operations.HasActiveHardwareSessions = false;

            // With no sessions the machine goes straight to waiting, without asking the driver for
            // anything.
            machine.ChangeMonitorMode(MonitorMode.Monitor);

            Assert.Equal("waiting", ModeOf(machine));
            Assert.Empty(operations.Requests);
        }

        [Fact]
        public void RealTimeRequestsLeaveStandaloneAloneAndAreAskedForElsewhere()
        {
            var operations = new TestDebugStateOperations();
            operations.GrantedModes.Add(MonitorMode.RealTime);
            var machine = MachineIn("standalone", operations);
            // From standalone a RealTime request changes nothing and asks for no privilege.
            machine.ChangeMonitorMode(MonitorMode.RealTime);
            Assert.Equal("standalone", ModeOf(machine));
            Assert.Empty(operations.Requests);

            machine = MachineIn("waiting", operations);
            machine.ChangeMonitorMode(MonitorMode.RealTime);
            // Each RealTime move, waiting to monitor and then monitor to control, asks the driver
            // for RealTime itself.
            Assert.Equal("monitor", ModeOf(machine));

            machine.ChangeMonitorMode(MonitorMode.RealTime);
            Assert.Equal("control", ModeOf(machine));
            Assert.Equal(new[] { MonitorMode.RealTime, MonitorMode.RealTime }, operations.Requests);
        }

        [Fact]
        public void DebugModeWorkerPollsTheDriverAndReportsOneChangeToMonitor()
        {
            // The fake's DeviceStateChanged reads this local on every poll, so the test controls
            // when a change appears.
            var stateChanged = false;
            var driver = Fake<Debug.IDriverOperations>.Create(("DeviceStateChanged", (Func<bool>)(() => stateChanged)));
            var observer = new MonitorModeChangeRecorder();
            var worker = new StateChangeWorkerForDebugMode(observer, driver);
            // Before Start there is nothing to poll, and the worker returns null rather than an
            // empty list.
            Assert.Null(worker.GetWorkItemsForPollingDeviceStateChanges());
            worker.Start();

            foreach (var item in worker.GetWorkItemsForPollingDeviceStateChanges()) item.Work();
            Assert.Empty(observer.Changes);

            stateChanged = true;
            foreach (var item in worker.GetWorkItemsForPollingDeviceStateChanges()) item.Work();
            Assert.Equal(new[] { MonitorMode.Monitor }, observer.Changes);
            // After a change is reported, polling stops until the worker is started again.
            Assert.Null(worker.GetWorkItemsForPollingDeviceStateChanges());
        }

        [Fact]
        public void DeviceStateChangeWatcherPollsTheDriverInMonitorMode()
        {
            // A memento in monitor mode with an active debug status, which the watcher treats as
            // not standalone.
            var memento = Fake<IInstrumentMemento>.Create(
                ("MonitorMode", Fake<IEnumAttribute<MonitorMode>>.Create(("CurrentValue", MonitorMode.Monitor))),
                ("DebugStatus", Fake<IEnumAttribute<DebugStatus>>.Create(("CurrentValue", DebugStatus.Active))));
            var driver = Fake<Debug.IDriverOperations>.Create(("DeviceStateChanged", true));
            var observer = new MonitorModeChangeRecorder();
            var watcher = new DeviceStateChangeWatcher(WorkSequencer.CreateAsynchronousWorkSequencer(), new NoopWorkObserver(), 10);

            // Monitor mode with an active debug status is not standalone, so the debug-mode worker polls the driver.
            watcher.Start(memento, observer, null, driver, null, null);
            // The watcher polls on another thread, so the test waits for the first change. It
            // calls Stop before asserting to end the background work.
            Wait.For(() => observer.Changes.Count > 0);
            watcher.Stop();

            Assert.Equal(new[] { MonitorMode.Monitor }, observer.Changes);
        }
    }
}
