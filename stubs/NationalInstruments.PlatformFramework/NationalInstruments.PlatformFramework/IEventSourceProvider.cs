// Stand-in for NationalInstruments.PlatformFramework.IEventSourceProvider of the maker's platform assemblies.
namespace NationalInstruments.PlatformFramework
{
    /// <summary>
    /// Exported through MEF to name an event source that the host's tracing listens to.
    /// </summary>
    public interface IEventSourceProvider
    {
        /// <summary>
        /// Gets the name of the event source.
        /// </summary>
        string EventSourceName { get; }
    }
}
