namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The groups a channel's source list is sorted into, in display order.
    /// </summary>
    public static class EnumGroup
    {
        /// <summary>
        /// Sources the channel supports on the devices present.
        /// </summary>
        public const int Available = 0;

        /// <summary>
        /// Sources the channel supports that are not among the available compatible ones.
        /// </summary>
        public const int Other = 1;

        /// <summary>
        /// Sources present on the system that the channel does not support.
        /// </summary>
        public const int Unsupported = 2;

        /// <summary>
        /// A source the channel names that is nowhere on the system.
        /// </summary>
        public const int Missing = 3;
    }
}
