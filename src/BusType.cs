namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The bus type on which the device resides.
    /// </summary>
    public enum BusType
    {
        /// <summary>
        /// Bus type not set
        /// </summary>
        None,

        /// <summary>
        /// PCI bus
        /// </summary>
        Pci,

        /// <summary>
        /// PCI Express bus
        /// </summary>
        Pcie,

        /// <summary>
        /// PXI bus
        /// </summary>
        Pxi,

        /// <summary>
        /// PXI Express bus
        /// </summary>
        Pxie,

        /// <summary>
        /// USB bus
        /// </summary>
        Usb,

        /// <summary>
        /// C Series bus
        /// </summary>
        Cseries,

        /// <summary>
        /// Ethernet bus
        /// </summary>
        Ethernet,

        /// <summary>
        /// Wireless bus
        /// </summary>
        Wireless,

        /// <summary>
        /// SCC bus
        /// </summary>
        Scc,

        /// <summary>
        /// SCXI bus
        /// </summary>
        Scxi,

        /// <summary>
        /// PCCard bus
        /// </summary>
        PCCard
    }
}
