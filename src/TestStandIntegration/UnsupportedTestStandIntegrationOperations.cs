using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// TestStand integration operations for an unsupported situation.
    /// In this situation, we simply return error messages that explain why we cannot generate TestStand configurations,
    /// instead of null or empty enumerations.
    /// </summary>
    public sealed class UnsupportedTestStandIntegrationOperations : BaseTestStandIntegrationOperations<IInstrumentMemento, IDriverOperations>
    {
        private readonly string _driverName;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnsupportedTestStandIntegrationOperations"/> class.
        /// </summary>
        /// <param name="memento">The <see cref="IInstrumentMemento"/> implementation that describes the current instrument session.</param>
        /// <param name="driverOperations">The implementation of <see cref="IDriverOperations"/>.</param>
        /// <param name="driverName">The name of the driver.</param>
        public UnsupportedTestStandIntegrationOperations(IInstrumentMemento memento, IDriverOperations driverOperations, string driverName)
            : base(memento, driverOperations)
        {
            // Only used to label the sessions reported as unexportable.
            _driverName = driverName;
        }

        /// <inheritdoc/>
        public override bool IsIntegrationSupported => false;

        /// <inheritdoc/>
        protected override IEnumerable<TestStandDriverConfiguration> OnCollectDriverConfigurations(TestStandPinCentricExportParameters parameters, IReadOnlyDictionary<string, IEnumerable<string>> pinsToExportByChannelSource)
        {
            // Nothing is collected for an unsupported instrument, so export writes no driver or
            // session entries for it.
            return Enumerable.Empty<TestStandDriverConfiguration>();
        }

        /// <inheritdoc/>
        protected override IEnumerable<ITestStandPotentialSession> OnCollectPotentialSessionsWithoutAttributeDisplayInformation(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            return Enumerable.Empty<ITestStandPotentialSession>();
        }

        /// <inheritdoc/>
        protected override IEnumerable<ITestStandSessionExportInformation> OnCollectTestStandSessionExportInformation(bool canExport, string exportErrorMessage)
        {
            // Each channel gives one session that is always marked unexportable, with a message
            // naming the instrument, so the UI can say why export is not offered. The canExport
            // and exportErrorMessage arguments are ignored.
            var sessionList = new List<ITestStandSessionExportInformation>();
            foreach (var channel in Memento.Channels)
            {
                var deviceName = StringExtensions.GetDeviceNameFromChannelSource(channel.Source.CurrentValue);
                var deviceInformation = DeviceManager.GetDeviceInformation(new DeviceIdentifier(deviceName, Memento.Server.CurrentValue));
                sessionList.Add(new TestStandSessionExportInformation(deviceInformation, false, string.Format(Resources.Strings.TestStandExportErrorForUnsupportedInstrument, Memento.Name.CurrentValue), _driverName, channel.Source.CurrentValue, TestStandSessionExportInformation.NoChannelString));
            }

            return sessionList;
        }
    }
}
