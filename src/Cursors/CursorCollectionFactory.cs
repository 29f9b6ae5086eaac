/*
 * Exposes one public entry point that builds a TimeDomainCursorCollection. It hands the caller's
 * supported modes, y-axis units and channel-availability predicate straight to that constructor.
 */
using NationalInstruments.InstrumentFramework.Cursors.Internal;
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Cursors
{
    /// <summary>
    /// The <see cref="CursorCollectionFactory"/> is used to create <see cref="ITimeDomainCursorCollection"/> instances.
    /// </summary>
    public static class CursorCollectionFactory
    {
        public static ITimeDomainCursorCollection CreateTimeDomainCursorCollection(
            ISet<Mode> setOfSupportedModes,
            Units yAxisUnits,
            Func<IChannel, bool> isChannelAvailableAsCursorSource)
        {
            // The collection is returned through the interface, so callers depend only on
            // ITimeDomainCursorCollection.
            return new TimeDomainCursorCollection(setOfSupportedModes, yAxisUnits, isChannelAvailableAsCursorSource);
        }
    }
}
