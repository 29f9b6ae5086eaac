using System;
using System.Diagnostics;

namespace NationalInstruments.InstrumentFramework.Microservice
{
    /// <summary>
    /// Times the scope it is created for and traces the time taken when it is disposed.
    /// </summary>
    public sealed class AutoStopwatch : IDisposable
    {
        private readonly string _name;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoStopwatch"/> class and starts it.
        /// </summary>
        /// <param name="name">The name of what is timed.</param>
        public AutoStopwatch(string name)
        {
            _name = name;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _stopwatch.Stop();
            Trace.WriteLine($"{_name} took {_stopwatch.ElapsedMilliseconds} ms");
        }
    }
}
