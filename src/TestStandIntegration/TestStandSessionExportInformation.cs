using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.TestStandIntegration.Internal;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Default implementation of <see cref="ITestStandSessionExportInformation"/>.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("DriverName = {DriverName}, ResourceName = {ResourceName}, ChannelString = {ChannelString}")]
    public sealed class TestStandSessionExportInformation : ITestStandSessionExportInformation
    {
        /// <summary>
        /// NI-DMM driver name.
        /// </summary>
        public const string DriverNameDmm = "NI-DMM";

        /// <summary>
        /// NI-DCPower driver name.
        /// </summary>
        public const string DriverNameDcPower = "NI-DCPower";

        /// <summary>
        /// NI-FGEN driver name.
        /// </summary>
        public const string DriverNameFgen = "NI-FGEN";

        /// <summary>
        /// NI-SCOPE driver name.
        /// </summary>
        public const string DriverNameScope = "NI-SCOPE";

        /// <summary>
        /// Empty channel string.
        /// </summary>
        public const string NoChannelString = "";

        /// <summary>
        /// Joins model names and slot locations when a session spans several devices, e.g.
        /// "PXIe-4081, PXIe-4139".
        /// </summary>
        private const string ItemSeparator = ", ";

        /// <summary>
        /// ChassisOrParentSlot values equal to this sentinel are shown as slot "0", the same as a
        /// missing value.
        /// </summary>
        private const ulong DefaultSlot = 4294963201;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestStandSessionExportInformation"/> class.
        /// </summary>
        /// <param name="deviceInformation">The device information for this session.</param>
        /// <param name="canExport">Indicates whether or not this session can be exported.</param>
        /// <param name="exportErrorMessage">A string containing the related error message. This is used when <paramref name="canExport"/> is <see langword="false"/>.</param>
        /// <param name="driverName">The driver name for this session.</param>
        /// <param name="source">The source for this session.</param>
        /// <param name="channelString">The channel string for this session.</param>
        public TestStandSessionExportInformation(IDeviceInformation deviceInformation, bool canExport, string exportErrorMessage, string driverName, string source, string channelString) : this(new[] { deviceInformation }, canExport, exportErrorMessage, driverName, new[] { source }, channelString, string.Empty, new DefaultTestStandSessionDescriptionBuilder())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestStandSessionExportInformation"/> class.
        /// </summary>
        /// <param name="deviceInformationList">The list of device information for this session.</param>
        /// <param name="canExport">Indicates whether or not this session can be exported.</param>
        /// <param name="exportErrorMessage">A string containing the related error message. This is used when <paramref name="canExport"/> is <see langword="false"/>.</param>
        /// <param name="driverName">The driver name for this session.</param>
        /// <param name="sources">The sources for this session.</param>
        /// <param name="channelString">The channel string for this session.</param>
        public TestStandSessionExportInformation(IEnumerable<IDeviceInformation> deviceInformationList, bool canExport, string exportErrorMessage, string driverName, IEnumerable<string> sources, string channelString) : this(deviceInformationList, canExport, exportErrorMessage, driverName, sources, channelString, string.Empty, new DefaultTestStandSessionDescriptionBuilder())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestStandSessionExportInformation"/> class.
        /// </summary>
        /// <param name="deviceInformationList">The list of device information for this session.</param>
        /// <param name="canExport">Indicates whether or not this session can be exported.</param>
        /// <param name="exportErrorMessage">A string containing the related error message. This is used when <paramref name="canExport"/> is <see langword="false"/>.</param>
        /// <param name="driverName">The driver name for this session.</param>
        /// <param name="sources">The sources for this session.</param>
        /// <param name="channelString">The channel string for this session.</param>
        /// <param name="resourceNameString">The resource name string for this session.</param>
        public TestStandSessionExportInformation(IEnumerable<IDeviceInformation> deviceInformationList, bool canExport, string exportErrorMessage, string driverName, IEnumerable<string> sources, string channelString, string resourceNameString) : this(deviceInformationList, canExport, exportErrorMessage, driverName, sources, channelString, resourceNameString, new DefaultTestStandSessionDescriptionBuilder())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestStandSessionExportInformation"/> class.
        /// </summary>
        /// <param name="deviceInformationList">The list of device information for this session.</param>
        /// <param name="canExport">Indicates whether or not this session can be exported.</param>
        /// <param name="exportErrorMessage">A string containing the related error message. This is used when <paramref name="canExport"/> is <see langword="false"/>.</param>
        /// <param name="driverName">The driver name for this session.</param>
        /// <param name="sources">The sources for this session.</param>
        /// <param name="channelString">The channel string for this session.</param>
        /// <param name="resourceNameString">The resource name string for this session.</param>
        /// <param name="descriptionBuilder">The description builder for this session.</param>
        public TestStandSessionExportInformation(IEnumerable<IDeviceInformation> deviceInformationList, bool canExport, string exportErrorMessage, string driverName, IEnumerable<string> sources, string channelString, string resourceNameString, ITestStandSessionExportDescriptionBuilder descriptionBuilder)
        {
            // Only the description builder is checked here; the device list and sources are
            // enumerated later, so a null for either fails there instead.
            Verifier.VerifyArgumentIsNotNull(descriptionBuilder, nameof(descriptionBuilder));

            CanExport = canExport;
            ExportErrorMessage = exportErrorMessage;
            Sources = sources;
            DriverName = driverName;
            ChannelString = channelString;
            ResourceName = resourceNameString;
            DescriptionBuilder = descriptionBuilder;
            // Must run after every property above is assigned, because the description builder
            // reads DriverName, ChannelString and ResourceName from this instance.
            InitializePropertiesFromParameters(deviceInformationList, sources);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestStandSessionExportInformation"/> class.
        /// </summary>
        /// <param name="description">The description string for this session.</param>
        public TestStandSessionExportInformation(string description)
        {
            // A description-only session has no devices, so every other text property is set to
            // empty rather than left null, and it counts as exportable.
            Description = description;

            ChannelString = string.Empty;
            ResourceName = string.Empty;
            DriverName = Location = ModelName = string.Empty;
            Sources = Enumerable.Empty<string>();
            CanExport = true;
        }

        /// <summary>
        /// Gets a value indicating whether the current session can be exported. 
        /// </summary>
        public bool CanExport { get; }

        /// <summary>
        /// Gets the session description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the channel string for the session.
        /// </summary>
        public string ChannelString { get; }

        /// <summary>
        /// Gets the session driver name.
        /// </summary>
        public string DriverName { get; }

        /// <summary>
        /// Gets a string containing the reason that the current session cannot be exported.
        /// </summary>
        public string ExportErrorMessage { get; }

        /// <summary>
        /// Gets the session location.
        /// </summary>
        public string Location { get; private set; }

        /// <summary>
        /// Gets the session model name.
        /// </summary>
        public string ModelName { get; private set; }

        /// <summary>
        /// Gets the session resource name.
        /// </summary>
        public string ResourceName { get; private set; }

        /// <summary>
        /// Gets the session sources.
        /// </summary>
        public IEnumerable<string> Sources { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the current session is a demo session.
        /// </summary>
        public bool IsDemoMode { get; private set; }

        /// <summary>
        /// Gets the description builder for this session.
        /// </summary>
        private ITestStandSessionExportDescriptionBuilder DescriptionBuilder { get; }

        /// <summary>
        /// Returns the identifier as text unless it is null or equals the sentinel, in which case
        /// the fallback text is returned.
        /// </summary>
        private static string GetValueAsString(ulong? identifier, ulong defaultValue, string defaultStringValue)
        {
            if (identifier != null && identifier != defaultValue)
            {
                return $"{identifier}";
            }
            else
            {
                return defaultStringValue;
            }
        }

        private static string GetSlotNumber(IDeviceInformation deviceInformation)
        {
            // A null device yields slot "0" rather than an exception, because the null-conditional
            // turns the lookup into a null identifier.
            return GetValueAsString(deviceInformation?.ChassisOrParentSlot, DefaultSlot, "0");
        }

        private void InitializePropertiesFromParameters(IEnumerable<IDeviceInformation> deviceInformationList, IEnumerable<string> sources)
        {
            // Null devices and devices with no product name add nothing to the joined list, so no
            // stray separators appear.
            var modelNames = deviceInformationList.Select(deviceInformation => deviceInformation?.ProductName ?? string.Empty);
            ModelName = string.Join(ItemSeparator, modelNames.Where(item => !string.IsNullOrEmpty(item)));

            // A resource name passed to the constructor wins; only an empty one is derived from
            // the sources. A null one would throw here.
            if (ResourceName.Equals(string.Empty))
            {
                // Several channel sources on the same device yield one device name, so the
                // resource name does not repeat the device.
                var deviceNames = sources.Select(source => StringExtensions.GetDeviceNameFromChannelSource(source)).Distinct();
                ResourceName = ChannelExpansionUtility.BuildResourceNameFromDevices(deviceNames);
            }

            // GetSlotNumber never returns an empty string, so every device, even a null one, adds
            // one slot entry to Location.
            var slotNumbers = deviceInformationList.Select(deviceInformation => GetSlotNumber(deviceInformation)).Where(item => !string.IsNullOrEmpty(item)).Select(slotNumber => string.Format(Resources.Strings.SlotNumberFormat, slotNumber));
            var locations = string.Join(ItemSeparator, slotNumbers);
            Location = locations;

            // Location and ModelName are set above because the builder reads them; moving this
            // line earlier would give a description with empty details.
            Description = DescriptionBuilder.BuildDescription(this);
            // Only the first device decides demo mode. First throws on an empty list, and a null
            // first device counts as not in demo mode.
            IsDemoMode = deviceInformationList.First()?.DevicePresence == DevicePresence.DemoMode;
        }
    }
}
