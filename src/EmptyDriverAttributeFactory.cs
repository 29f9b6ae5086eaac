using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An empty driver attribute factory, which creates no driver attributes. This class can be used in situations
    /// where a driver does not own driver attributes or if driver attributes are pushed from some other source.
    /// </summary>
    public sealed class EmptyDriverAttributeFactory : IDriverAttributeFactory
    {
        /// <inheritdoc/>
        public IEnumerable<IDriverAttribute> CreateDriverChannelAttributes()
        {
            // Returns an empty sequence, never null, so callers can enumerate without a check.
            return Enumerable.Empty<IDriverAttribute>();
        }

        /// <inheritdoc/>
        public IEnumerable<IDriverAttribute> CreateDelayedDriverChannelAttributes()
        {
            // Delayed channel attributes are empty as well, for the same reason.
            return Enumerable.Empty<IDriverAttribute>();
        }
    }
}
