// Stand-in for NationalInstruments.Core.IQueryService of the maker's core assembly.
namespace NationalInstruments.Core
{
    /// <summary>
    /// Hands out the services that an object offers, by type.
    /// </summary>
    public interface IQueryService
    {
        /// <summary>
        /// Gets the services of type <typeparamref name="T"/>; empty if there are none.
        /// </summary>
        QueryResult<T> QueryService<T>() where T : class;
    }
}
