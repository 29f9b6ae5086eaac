// Stand-in for NationalInstruments.SourceModel.Envoys.Envoy of the maker's source model: a plain stand-in.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>
    /// The host's handle on a document item, which offers the item's services.
    /// </summary>
    public class Envoy
    {
        /// <summary>The envoy of the item that owns this one, or null.</summary>
        public Envoy Owner { get; set; }

        /// <summary>The composition host of the item's project.</summary>
        public ICompositionHost Host { get; set; }

        /// <summary>The project the item belongs to.</summary>
        public Project Project { get; set; }

        /// <summary>The services the item offers.</summary>
        public IList<object> Services { get; } = new List<object>();

        /// <summary>Gets the offered services of type <typeparamref name="T"/>, in order.</summary>
        public IEnumerable<T> QueryService<T>() where T : class
        {
            return Services.OfType<T>();
        }
    }
}
