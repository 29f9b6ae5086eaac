/*
 * Publishes a supported-device filter through composition. It hands the candidate items to the
 * host's shared UnifiedDeviceManager and returns that result unchanged, so Host must be imported
 * before IdentifySupportedDevices is called.
 */
using NationalInstruments.Composition;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework.Internal
{
    [Export(typeof(ISupportedDevicesFilter))]
    internal sealed class SupportedDevicesFilter:ISupportedDevicesFilter
    {
        [Import]
        public ICompositionHost Host { get; set; }

        /// <inheritdoc/>
        public IEnumerable<IDeviceDescriptor> IdentifySupportedDevices(IReadOnlyList<ISystemModelContent> candidateItems)
        {
            return Host.GetSharedExportedValue<UnifiedDeviceManager>().IdentifySupportedDevices(candidateItems);
        }
    }
}
