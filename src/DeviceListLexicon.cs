using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Lexicon to serialize the Device list into json.
    /// </summary>
    public sealed class DeviceListLexicon : BaseLexicon
    {
        /// <summary>
        /// The canonical version.
        /// </summary>
        private const int CanonicalLexiconVersion = 1;

        /// <summary>
        /// The devices key.
        /// </summary>
        private const string DevicesKey = "Devices";

        /// <summary>
        /// The name key.
        /// </summary>
        private const string DeviceNameKey = "Device Name";

        /// <summary>
        /// The product id key.
        /// </summary>
        private const string ProductIdKey = "Product Id";

        /// <summary>
        /// The device presence key.
        /// </summary>
        private const string DevicePresenceKey = "Device Presence";

        /// <summary>
        /// The Grpc device server key.
        /// </summary>
        private const string GrpcDeviceServerKey = "Grpc Device Server";

        /// <summary>
        /// The compatible versions.
        /// </summary>
        private IEnumerable<CompatibleLexiconVersion> _compatibleVersions;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceListLexicon"/> class.
        /// </summary>
        public DeviceListLexicon()
        {
        }

        /// <summary>
        /// Gets the canonical format version.
        /// </summary>
        public override int CanonicalVersion => CanonicalLexiconVersion;

        /// <summary>
        /// Gets the compatible format versions.
        /// </summary>
        public override IEnumerable<CompatibleLexiconVersion> CompatibleVersions
        {
            get
            {
                // Built lazily on first read and then reused, so the list is created once per
                // lexicon instance.
                if (_compatibleVersions == null)
                {
                    // Every listed application version maps to format 1; the 255 entry uses
                    // CanonicalVersion so it follows that constant if it changes.
                    _compatibleVersions = new List<CompatibleLexiconVersion>
                    {
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 18 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 18.1 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 18.2 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 18.3 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 18.5 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 18.6 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 19 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 19.1 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 20 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 20.3 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 21 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 21.1 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 22 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 23 },
                        new CompatibleLexiconVersion { FormatVersion = 1, ApplicationVersion = 24 },
                        new CompatibleLexiconVersion { FormatVersion = CanonicalVersion, ApplicationVersion = 255 },
                    };
                }

                return _compatibleVersions;
            }
        }

        /// <summary>
        /// Gets the devices key.
        /// </summary>
        public string Devices => DevicesKey;

        /// <summary>
        /// Gets the name key.
        /// </summary>
        public string DeviceName => DeviceNameKey;

        /// <summary>
        /// Gets the product id key.
        /// </summary>
        public string ProductId => ProductIdKey;

        /// <summary>
        /// Gets the Device Presence key.
        /// </summary>
        public string DevicePresence => DevicePresenceKey;

        /// <summary>
        /// Gets the Grpc device server key.
        /// </summary>
        public string GrpcDeviceServer => GrpcDeviceServerKey;
    }
}
