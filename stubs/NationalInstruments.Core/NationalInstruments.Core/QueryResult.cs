// Stand-in for NationalInstruments.Core.QueryResult<T> of the maker's core assembly.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Core
{
    /// <summary>
    /// The services that a query found, in the order they were given. Null services are left out.
    /// </summary>
    public sealed class QueryResult<T> : IEnumerable<T> where T : class
    {
        private readonly IReadOnlyList<T> _services;

        private QueryResult(IEnumerable<T> services)
        {
            _services = services.Where(service => service != null).ToList();
        }

        /// <summary>
        /// A result with the first service, then the second; either may be null.
        /// </summary>
        public static QueryResult<T> FromPair(T first, T second) => new QueryResult<T>(new[] { first, second });

        /// <inheritdoc />
        public IEnumerator<T> GetEnumerator() => _services.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
