using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Describes hardware that has been renamed, together with its previous name.
    /// </summary>
    public sealed class HardwareRenamedInformation
    {
        /// <summary>
        /// Creates a new instance of <see cref="HardwareRenamedInformation"/>.
        /// </summary>
        /// <param name="hardware">The renamed hardware.</param>
        /// <param name="oldName">The name of the hardware before the rename.</param>
        public HardwareRenamedInformation(ISystemModelContent hardware, string oldName)
        {
            // Keeps the previous name because the hardware object already carries its new name.
            Hardware = hardware;
            OldName = oldName;
        }

        /// <summary>
        /// Gets the renamed hardware.
        /// </summary>
        public ISystemModelContent Hardware { get; }

        /// <summary>
        /// Gets the name of the hardware before the rename.
        /// </summary>
        public string OldName { get; }
    }
}
