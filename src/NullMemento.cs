using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A null object implementation of the memento for use in situations that don't
    /// require persisting settings.
    /// </summary>
    public sealed class NullMemento : IMemento
    {
        /// <inheritdoc />
        public IReadOnlyCollection<IAttribute> SynchronizedAttributes => new IAttribute[0];
    }
}
