/*
 * Builds a session's display text: its resource name, followed by braces holding the driver name,
 * location, model name and channel string in that order, joined by "; ".
 */
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    /// <summary>
    /// The default implementation of <see cref="ITestStandSessionExportDescriptionBuilder"/>.
    /// </summary>
    internal sealed class DefaultTestStandSessionDescriptionBuilder : ITestStandSessionExportDescriptionBuilder
    {
        private const string DescriptionDetailsSeparator = "; ";

        /// <inheritdoc/>
        public string BuildDescription(ITestStandSessionExportInformation testStandSessionInformation)
        {
            string[] descriptionDetails = new string[] { testStandSessionInformation.DriverName, testStandSessionInformation.Location, testStandSessionInformation.ModelName, testStandSessionInformation.ChannelString };
            // Null or empty parts are dropped along with their separators. For example, resource
            // "Dev1", driver "NI-DMM", empty location, model "M" and empty channel give "Dev1
            // {NI-DMM; M}".
            string sessionDetails = string.Join(DescriptionDetailsSeparator, descriptionDetails.Where(item => !string.IsNullOrEmpty(item)));

            return testStandSessionInformation.ResourceName + " {" + sessionDetails + "}";
        }
    }
}
