/*
 * Carries out the demo instrument's steps. Initialize, start, stop, validate, clear, close and
 * abort are forwarded to the driver session. Execute prints a computed reading instead of reading
 * hardware. It counts its calls in _polls and prints the sine of that count as volts. The
 * remaining hooks do nothing, return false or return null.
 */
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Example
{
    /// <summary>
    /// The demo instrument's operations: hands each step to the driver and reads a value at each poll.
    /// </summary>
    internal sealed class DemoOperations : ITriggeredInstrumentOperations<DemoMemento, IDriverOperations>
    {
        /// <summary>
        /// Counts Execute calls over the object's life; nothing resets it, so a stop and restart
        /// continues the count.
        /// </summary>
        private int _polls;

        public DemoOperations(IDriverOperations driverOperations, IInstrumentNotificationCollection notificationCollection)
        {
            DriverOperations = driverOperations;
            NotificationCollection = notificationCollection;
        }

        public IDriverOperations DriverOperations { get; }

        public IInstrumentNotificationCollection NotificationCollection { get; }

        public IWorkObserver InstrumentWorkObserver { get; set; }

        /// <summary>
        /// The memento's current Name value is the task name the driver gets; reset is passed
        /// through unchanged.
        /// </summary>
        public void Initialize(DemoMemento instrumentMemento, bool reset) => DriverOperations.Initialize(instrumentMemento.Name.CurrentValue, reset);

        public void Start(DemoMemento instrumentMemento) => DriverOperations.Start();

        /// <summary>
        /// Pre-increment makes the first poll number 1, so the output runs "poll 1: 0.841 V", "poll
        /// 2: 0.909 V", "poll 3: 0.141 V" (sine of 1, 2, 3 radians, three decimals).
        /// </summary>
        public void Execute(DemoMemento instrumentMemento) => Console.WriteLine($"  poll {++_polls}: {Math.Sin(_polls):F3} V");

        public void UpdateImmediateAttributes(DemoMemento instrumentMemento, IEnumerable<IAttribute> changedImmediateDriverAttributes)
        {
        }

        public void Cancel()
        {
        }

        public void Stop(DemoMemento instrumentMemento) => DriverOperations.Stop();

        public void ValidateConfiguration(DemoMemento instrumentMemento) => DriverOperations.ValidateConfiguration();

        /// <summary>
        /// Uses the same memento name as Initialize, so the driver sees one task name for both.
        /// </summary>
        public void ClearConfiguration(DemoMemento instrumentMemento) => DriverOperations.ClearConfiguration(instrumentMemento.Name.CurrentValue);

        public void InvalidateConfiguration()
        {
        }

        public void Close(DemoMemento instrumentMemento) => DriverOperations.Close();

        public void Abort(DemoMemento instrumentMemento) => DriverOperations.Abort();

        public void UpdateConfiguration(DemoMemento instrumentMemento, IUpdateInformation updateInformation)
        {
        }

        /// <summary>
        /// Always false, so an update never asks for the configuration to be cleared.
        /// </summary>
        public bool ShouldClearConfiguration(IUpdateInformation updateInformation) => false;

        public void QueryConfiguration(DemoMemento instrumentMemento)
        {
        }

        /// <summary>
        /// Returns null instead of a scope object.
        /// </summary>
        public IDisposable EnterBatchScope(DemoMemento memento) => null;

        public bool ShouldStartAfterMonitorModeChange(IInstrumentMemento memento) => false;
    }
}
