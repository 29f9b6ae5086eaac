// Stand-in for NationalInstruments.SourceModel.Envoys.Envoy of the maker's source model: a plain stand-in.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>
    /// The host's handle on a document item, which offers the item's services.
    /// </summary>
    public class Envoy
    {
        /// <summary>The services the item offers.</summary>
        public IList<object> Services { get; } = new List<object>();

        /// <summary>Gets the offered services of type <typeparamref name="T"/>, in order.</summary>
        public IEnumerable<T> QueryService<T>() where T : class
        {
            return Services.OfType<T>();
        }
    }
}
