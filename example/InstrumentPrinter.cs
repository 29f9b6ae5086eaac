/*
 * Receives the framework's callbacks for instrument creation and state changes. It prints each
 * creation, each completed transition and each error. It keeps the created instrument so Program
 * can take it after CreateInstrument. Program passes it as the creation observer and then adds it
 * as a state observer.
 */
using System;
using System.Linq;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Example
{
    /// <summary>
    /// The host's observer of an instrument's creation and states: prints each.
    /// </summary>
    internal sealed class InstrumentPrinter : ICreateInstrumentObserver, IInstrumentStateObserver
    {
        /// <summary>
        /// Stays null until OnCreateInstrumentSuccess runs; an error during creation leaves it
        /// null.
        /// </summary>
        public IInstrument Instrument { get; private set; }

        public void OnCreateInstrumentSuccess(IInstrumentManager manager, IInstrument instrument, string instrumentName, string driverName, string configuration, string deviceList, bool isStopped)
        {
            Instrument = instrument;
            // Device names are joined with commas, e.g. "Created Demo Instrument (Demo Driver) on
            // Dev1, Dev2".
            Console.WriteLine($"Created {instrumentName} ({driverName}) on {string.Join(", ", instrument.DeviceManager.Devices.Select(d => d.Name))}");
        }

        public void OnCreateInstrumentError(IInstrumentManager manager) => Console.WriteLine("Creating the instrument failed");

        public void OnStateTransitionStarted(IInstrument instrument, InstrumentState state)
        {
        }

        /// <summary>
        /// Only completed transitions print; the started callback above is empty.
        /// </summary>
        public void OnStateTransitionComplete(IInstrument instrument, InstrumentState state) => Console.WriteLine($"State: {state}");

        public void OnInitialize(IInstrument instrument)
        {
        }

        public void OnClose(IInstrument instrument)
        {
        }

        public void OnStart(IInstrument instrument)
        {
        }

        public void OnStop(IInstrument instrument, bool goalStateIsStarted, bool previousStateIsStarted)
        {
        }

        public void OnQueryConfiguration(IInstrument instrument)
        {
        }

        public void OnUpdateConfiguration(IInstrument instrument)
        {
        }

        public void OnChangeMonitorMode(IInstrument instrument, MonitorMode newMonitorMode)
        {
        }

        /// <summary>
        /// Prints the description that the instrument's notification collection holds at the time
        /// of the error.
        /// </summary>
        public void OnError(IInstrument instrument) => Console.WriteLine($"Error: {instrument.NotificationCollection.NotificationDescription}");

        public void OnShutdown(IInstrument instrument)
        {
        }
    }
}
