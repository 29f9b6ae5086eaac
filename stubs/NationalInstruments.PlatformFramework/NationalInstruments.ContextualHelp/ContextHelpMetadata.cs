// Stand-in for NationalInstruments.ContextualHelp.ContextHelpMetadata of the host's catalog.
using System.Collections.Generic;

namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// The context help of a catalog entry: its help domain and id.
    /// </summary>
    public sealed class ContextHelpMetadata
    {
        /// <summary>The metadata key of the help domain.</summary>
        public const string DomainKey = "ContextHelpDomain";

        /// <summary>The metadata key of the help id.</summary>
        public const string IdKey = "ContextHelpId";

        private ContextHelpMetadata(string domain, string id)
        {
            Domain = domain;
            Id = id;
        }

        /// <summary>Gets the help domain.</summary>
        public string Domain { get; }

        /// <summary>Gets the help id.</summary>
        public string Id { get; }

        /// <summary>
        /// Reads the context help from the metadata; null when there is no metadata.
        /// </summary>
        public static ContextHelpMetadata GetFrom(IReadOnlyDictionary<string, object> metadata)
        {
            if (metadata == null)
            {
                return null;
            }

            metadata.TryGetValue(DomainKey, out var domain);
            metadata.TryGetValue(IdKey, out var id);
            return new ContextHelpMetadata(domain as string, id as string);
        }
    }
}
