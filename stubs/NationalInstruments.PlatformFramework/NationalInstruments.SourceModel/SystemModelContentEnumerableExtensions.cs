// Stand-in for the host's queries over system model content.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Queries over sequences of system model content.
    /// </summary>
    public static class SystemModelContentEnumerableExtensions
    {
        /// <summary>
        /// Gets the items of the kind <typeparamref name="TKind"/>, in order.
        /// </summary>
        public static IEnumerable<ISystemModelContent> OfKind<TKind>(this IEnumerable<ISystemModelContent> content)
        {
            return content.Where(item => item.IsKind<TKind>());
        }
    }
}
