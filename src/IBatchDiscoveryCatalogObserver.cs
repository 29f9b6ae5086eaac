namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    using NationalInstruments.SourceModel;

    /// <summary>
    /// Used to register for callbacks to receive platform hardware change batch notifications.  This is invoked when devices are added, renamed, or removed from the platform.
    /// </summary>
    public interface IBatchDiscoveryCatalogObserver
    {
        /// <summary>
        /// Called when the system has changes to the hardware configuration.  For example, when hardware is added or removed from the system.
        /// </summary>
        /// <param name="addedHardware">List of devices added to the hardware configuration.</param>
        /// <param name="renamedHardware">List of devices renamed in the hardware configuration.</param>
        /// <param name="removedHardware">List of devices removed from the hardware configuration.</param>
        void OnHardwareChanged(IReadOnlyList<ISystemModelContent> addedHardware, IReadOnlyList<HardwareRenamedInformation> renamedHardware, IReadOnlyList<ISystemModelContent> removedHardware);
    }
}
