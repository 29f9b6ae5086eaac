using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A dummy query service that provides null services which have no relevancy to hardware.
    /// </summary>
    public class NullInstrumentServices : IQueryService
    {
        /// <summary>
        /// Public constructor remains, so instances other than Instance can be created.
        /// </summary>
        public NullInstrumentServices()
        {
        }

        /// <summary>
        /// Gets the shared instance of <see cref="NullInstrumentServices"/>
        /// </summary>
        public static NullInstrumentServices Instance { get; } = new NullInstrumentServices();

        /// <summary>
        /// Returns the null logger or null pin map when T matches either; as-casts give null for
        /// any other type.
        /// </summary>
        public QueryResult<T> QueryService<T>() where T : class
        {
            //This returns a Null pin map service due to hardware tests that query for it.
            return QueryResult<T>.FromPair(
                NullLogger.Instance as T,
                NullPinMapService.Instance as T);
        }
    }
}
