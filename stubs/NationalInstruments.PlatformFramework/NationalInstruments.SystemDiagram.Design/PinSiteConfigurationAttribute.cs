// Stand-in for NationalInstruments.SystemDiagram.Design.PinSiteConfigurationAttribute of the host's system diagram: its site constants.
namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// The pin and site configuration of a channel.
    /// </summary>
    public static class PinSiteConfigurationAttribute
    {
        /// <summary>
        /// The site numbers with a meaning of their own.
        /// </summary>
        public static class PinSiteConstants
        {
            /// <summary>The site of a system pin, as the pin map gives it.</summary>
            public const int SystemLevelSite = -1;

            /// <summary>The site of a channel that no pin is connected to.</summary>
            public const int UnconnectedSite = -2;
        }
    }
}
