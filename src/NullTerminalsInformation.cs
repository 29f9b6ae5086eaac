/*
 * Answers every terminal query with the same empty list, whatever device names are passed.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A no-operation implementation of ITerminalsInformation.
    /// </summary>
    public sealed class NullTerminalsInformation : ITerminalsInformation
    {
        /// <inheritdoc />
        public IReadOnlyCollection<string> GetAvailableTerminals()
        {
            return _emptyTerminalsList;
        }

        /// <inheritdoc />
        public IReadOnlyCollection<string> GetTerminalsForDevices(IEnumerable<string> deviceNames)
        {
            return _emptyTerminalsList;
        }

        /// <summary>
        /// Both methods share this one list; this class never adds to it, so each call returns an
        /// empty collection.
        /// </summary>
        private readonly IReadOnlyCollection<string> _emptyTerminalsList = new List<string>();
    }
}
