namespace NationalInstruments.InstrumentFramework
{
    using System;

    /// <summary>
    /// The method used to modify attribute access behavior.
    /// </summary>
    [Flags]
    public enum AttributeAccessModifier
    {
        /// <summary>
        /// The attribute is not modified.
        /// </summary>
        None = 0,

        /// <summary>
        /// The attribute is set to read only while the instrument session(s) are in monitor mode.
        /// </summary>
        MonitorMode = 1 << 0,

        /// <summary>
        /// The attribute is set to read only while the main panel is displayed in standalone mode.
        /// </summary>
        StandaloneMode = 1 << 1,

        /// <summary>
        /// The attribute is set to read only while the instrument session(s) are in controller mode and inactive.
        /// </summary>
        InactiveInControllerMode = 1 << 2,

        /// <summary>
        /// The attribute is set to read only while the instrument sessions are transitioning from online to offline.
        /// </summary>
        InactiveSession = 1 << 3,
    }
}
