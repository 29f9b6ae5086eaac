// Stand-in for NationalInstruments.PlatformFramework.EventSourceBase of the maker's platform assemblies.
using System.Diagnostics.Tracing;

namespace NationalInstruments.PlatformFramework
{
    /// <summary>
    /// Base of the platform's event sources; the events are written by <see cref="EventSource"/>.
    /// </summary>
    public abstract class EventSourceBase : EventSource
    {
    }
}
