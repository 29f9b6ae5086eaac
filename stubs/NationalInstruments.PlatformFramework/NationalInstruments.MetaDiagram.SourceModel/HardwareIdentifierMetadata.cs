// Stand-in for NationalInstruments.MetaDiagram.SourceModel.HardwareIdentifierMetadata of the host's catalog.
using System.Collections.Generic;
using NationalInstruments.SystemModel;

namespace NationalInstruments.MetaDiagram.SourceModel
{
    /// <summary>
    /// The hardware identifier of a catalog entry.
    /// </summary>
    public sealed class HardwareIdentifierMetadata
    {
        /// <summary>The metadata key of the hardware identifier.</summary>
        public const string Key = "HardwareIdentifier";

        private HardwareIdentifierMetadata(HardwareIdentifier hardwareIdentifier)
        {
            HardwareIdentifier = hardwareIdentifier;
        }

        /// <summary>Gets the hardware identifier.</summary>
        public HardwareIdentifier HardwareIdentifier { get; }

        /// <summary>
        /// Reads the hardware identifier from the metadata; null when the metadata has none.
        /// </summary>
        public static HardwareIdentifierMetadata GetFrom(IReadOnlyDictionary<string, object> metadata)
        {
            return metadata != null && metadata.TryGetValue(Key, out var value) && value is HardwareIdentifier identifier
                ? new HardwareIdentifierMetadata(identifier)
                : null;
        }
    }
}
