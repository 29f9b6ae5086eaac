using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SourceModel;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Describes the class <see cref="GrpcDeviceServerIdentifier"/>
    /// </summary>
    [DebuggerDisplay("{Hostname}:{Port} - {HostnameIdentifier}")]
    public class GrpcDeviceServerIdentifier
        : IEquatable<GrpcDeviceServerIdentifier>,
          IComparable<GrpcDeviceServerIdentifier>
    {
        /// <summary>
        /// Represents the default port number.
        /// </summary>
        public const int DefaultPort = 31763;

        /// <summary>
        /// These key names are persisted in JSON. Renaming them makes stored settings unreadable.
        /// </summary>
        internal const string HostnameKey = "Hostname";
        internal const string PortKey = "Port";
        internal const string HostnameIdentifierKey = "HostnameIdentifier";

        private const int MaximumPortNumber = 65535;

        /// <summary>
        /// Asynchronously creates an instance of <see cref="GrpcDeviceServerIdentifier"/>
        /// </summary>
        [SuppressMessage("Design", "CA1054:URI-like parameters should not be strings",
                Justification = "Hostnames are not definitely Uris, so keeping string type.")]
        public static async Task<GrpcDeviceServerIdentifier> CreateAsync(string hostname, int port, IGrpcDeviceServerManager manager)
        {
            // The hostname is resolved before construction, and resolution failures are not caught
            // here. Only a rejected hostname, port or identifier falls back to Default.
            string hostnameIdentifier = await manager.ResolveHostnameAsync(hostname);
            try
            {
                return new GrpcDeviceServerIdentifier(hostname, port, hostnameIdentifier);
            }
            catch (Exception e) when (ExceptionHelper.ShouldExceptionBeCaught(e))
            {
                return GrpcDeviceServerIdentifier.Default;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GrpcDeviceServerIdentifier"/> class.
        /// </summary>
        public GrpcDeviceServerIdentifier(GrpcDeviceServerIdentifier other)
            : this(other.Hostname, other.Port, other.HostnameIdentifier,  other.IsValid && other.IsRemote)
        {
            // Copying Default gives a non-Default instance with empty fields, because the copy is
            // built with IsValid false so the checks are skipped. An error is logged for that case.
            if (!IsRemote)
            {
                Log.ReportError(0u,
                               "Called copy constructor for the default value of GrpcDeviceServerIdentifier");
            }
        }

        internal GrpcDeviceServerIdentifier(string hostname, int port)
            : this(hostname, port, hostname)
        {

        }

        /// <summary>
        /// Deserialized instances go through full validation, so bad JSON data throws instead of
        /// being kept.
        /// </summary>
        [JsonConstructor]
        private GrpcDeviceServerIdentifier(string hostname, int port, string hostnameIdentifier)
            : this(hostname, port, hostnameIdentifier, true)
        {}

        [JsonIgnore]
        public bool IsValid { get; } = true;

        private GrpcDeviceServerIdentifier(string hostname, int port, string hostnameIdentifier, bool isValid)
        {
            // Checks run only for valid data, so settings loaded with invalid values can still be
            // built and carried along.
            if (isValid)
            {
                Verifier.VerifyArgumentIsNotNullOrEmpty(hostnameIdentifier, nameof(hostnameIdentifier));
                Verifier.VerifyArgument(hostname, IsHostnameValid(hostname), nameof(hostname), "Invalid hostname.");
                Verifier.VerifyArgument(port, IsPortValid(port), nameof(port), "Invalid port number");
            }

            IsValid = isValid;
            // The identifier is upper-cased, which makes equality, hashing and UniqueId ignore
            // case. The hostname keeps its original case.
            HostnameIdentifier =  hostnameIdentifier.ToUpperInvariant();
            Port = port;
            Hostname = hostname;
            UniqueId = $"{HostnameIdentifier}:{Port}";
            // The default port is left out of the display name, so "host" and "host:31763" denote
            // the same server.
            DisplayName = Port == DefaultPort ? Hostname : $"{Hostname}:{Port}";
        }

        /// <summary>
        /// This builds only Default. Port -1 and empty strings can never pass validation, so no
        /// validated instance can equal Default.
        /// </summary>
        private GrpcDeviceServerIdentifier()
        {
            IsValid = true;
            HostnameIdentifier = string.Empty;
            Port = -1;
            Hostname = string.Empty;
            UniqueId = string.Empty;
            DisplayName = string.Empty;
        }

        /// <summary>
        /// Gets the device identifier from the <see cref="ISystemModelContent"/>.
        /// </summary>
        public static GrpcDeviceServerIdentifier FromDevice(ISystemModelContent systemModelContent)
        {
            if (!systemModelContent.TryGetValue<GrpcDeviceServerIdentifier>(InstrumentFrameworkDeviceSymbols.GrpcDeviceServerIdentifier, out var id))
            {
                id = GrpcDeviceServerIdentifier.Default;
            }
            return id;
        }

        /// <summary>
        /// Get an instance of <see cref="GrpcDeviceServerIdentifier"/> from Json.
        /// </summary>
        public static GrpcDeviceServerIdentifier FromJson(JObject jsonElement)
        {
            return ImportJson(jsonElement);
        }

        /// <summary>
        /// Get an instance of <see cref="GrpcDeviceServerIdentifier"/> from lexicon and container.
        /// </summary>
        [ContractVerification(false)]
        public static GrpcDeviceServerIdentifier FromConfigurationLexicon(IConfigurationLexicon lexicon, JContainer container)
        {
            return ImportConfiguration(lexicon, container);
        }

        /// <summary>
        /// Gets the hostname for the gRPC device server.
        /// </summary>
        [SuppressMessage("Design", "CA1056:URI-like properties should not be strings",
                Justification = "Hostnames are not definitely Uris, so keeping string type.")]
        public string Hostname { get; }

        /// <summary>
        /// Gets the port number for the gRPC device server.
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// Gets the host name identifier.
        /// </summary>
        [JsonRequired]
        internal string HostnameIdentifier { get; }

        [JsonIgnore]
        public string UniqueId { get; }

        [JsonIgnore]
        public string DisplayName { get; }

        /// <summary>
        /// Gets a value indicating whether the device server is hosted on a different electronic device.
        /// </summary>
        [JsonIgnore]
        public bool IsRemote { get { return this != Default; } }

        /// <summary>
        /// Checks whether the hostname is valid
        /// </summary>
        /// <param name="hostname">To Check</param>
        /// <returns>true if the hostname is valid; otherwise false</returns>
        [SuppressMessage("Design", "CA1054:URI-like parameters should not be strings",
                Justification = "Hostnames are not definitely Uris, so keeping string type.")]
        public static bool IsHostnameValid(string hostname)
        {
            return Uri.CheckHostName(hostname) != UriHostNameType.Unknown;
        }

        /// <summary>
        /// Checks whether the port is invalid
        /// </summary>
        /// <param name="port">To Check</param>
        /// <returns>true if the port is valid; otherwise false</returns>
        public static bool IsPortValid(int port)
        {
            return port > 0 && port <= MaximumPortNumber;
        }

        #region IEquatable<GrpcDeviceServerIdentifier> implementation

        /// <summary>
        /// Tests whether the supplied parameter is equal to the current instance.
        /// </summary>
        /// <returns>true if the two classes are equal in all respects, otherwise false.</returns>
        public bool Equals(GrpcDeviceServerIdentifier? other)
        {
            // Equality uses only the identifier and the port. Two hostnames that resolve to the
            // same identifier are equal. DisplayName and IsValid are ignored.
            return other is not null &&
                   other.HostnameIdentifier == HostnameIdentifier &&
                   other.Port == Port;
        }
        #endregion

        /// <summary>
        /// Determines whether the specified <see cref="GrpcDeviceServerIdentifier"/> is equal to this instance by
        /// calling <see cref="Equals"/> when obj is the same type as this instance.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is GrpcDeviceServerIdentifier other && Equals(other);
        }

        /// <summary>
        /// Gets a value that indicates whether two specified instances of <see cref="GrpcDeviceServerIdentifier"/> are equal.
        /// </summary>
        public static bool operator ==(GrpcDeviceServerIdentifier? first, GrpcDeviceServerIdentifier? second)
        {
            if (first is null)
            {
                return second is null;
            }

            return first.Equals(second);
        }

        /// <summary>
        /// Gets a value that indicates whether two specified instances of GrpcDeviceServerIdentifier are not equal.
        /// </summary>
        public static bool operator !=(GrpcDeviceServerIdentifier? first, GrpcDeviceServerIdentifier? second)
        {
            return !(first == second);
        }


        /// <summary>
        /// Gets a value that indicates whether a specified <see cref="GrpcDeviceServerIdentifier"/> is less
        /// than a second specified <see cref="GrpcDeviceServerIdentifier"/>.
        /// </summary>
        public static bool operator <(GrpcDeviceServerIdentifier? left, GrpcDeviceServerIdentifier? right)
        {
            // Null sorts before every instance.
            return left is null ? right is not null : left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Evaluates a specified <see cref="GrpcDeviceServerIdentifier"/> is less than or equal to a second
        /// specified <see cref="GrpcDeviceServerIdentifier"/>.
        /// </summary>
        public static bool operator <=(GrpcDeviceServerIdentifier? left, GrpcDeviceServerIdentifier? right)
        {
            return left is null || !(left.CompareTo(right) > 0);
        }

        /// <summary>
        /// Evaluates whether a specified <see cref="GrpcDeviceServerIdentifier"/> is greater than a second
        /// specified <see cref="GrpcDeviceServerIdentifier"/>.
        /// </summary>
        public static bool operator >(GrpcDeviceServerIdentifier? left, GrpcDeviceServerIdentifier? right)
        {
            return left is not null && left.CompareTo(right) > 0;
        }

        /// <summary>
        /// Evaluates whether a specified <see cref="GrpcDeviceServerIdentifier"/> is greater than or equal to a
        /// second specified <see cref="GrpcDeviceServerIdentifier"/>.
        /// </summary>
        public static bool operator >=(GrpcDeviceServerIdentifier? left, GrpcDeviceServerIdentifier? right)
        {
            return left is null ? right is null : left.CompareTo(right) >= 0;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.CombineHashCodes(HostnameIdentifier.GetHashCode(), Port.GetHashCode());
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates
        /// whether the current instance precedes, follows, or occurs in the same position in the sort order as the other
        /// object.
        /// </summary>
        public int CompareTo(GrpcDeviceServerIdentifier? other)
        {
            if (other is null)
            {
                return 1;
            }

            // Ordering uses DisplayName, while equality uses the identifier. Two equal instances
            // may therefore compare as non-zero, and an unequal pair may compare as zero.
            return DisplayName.CompareTo(other.DisplayName);
        }

        /// <summary>
        /// Returns the persistent id which can be used to identify an instance of gRPC if persisted.
        /// </summary>
        public string GetPersistentSystemId()
        {
            return $"{HostnameIdentifier}-{Port}";
        }

        public bool Matches(JObject jsonElement)
        {
            // JSON without all three keys stands for Default, which matches how ExportJson writes
            // nothing for Default.
            if (!JsonContainsIdentifierData(jsonElement))
            {
                return this == Default;
            }

            var (hostname, port, hostnameIdentifier) = GetDataFromJson(jsonElement);

            return HostnameIdentifier == hostnameIdentifier && Port == port;
        }

        internal void ExportConfiguration(IConfigurationLexicon lexicon, JContainer container)
        {
            // Default is never written, so a missing section on import means the local server.
            if (this == Default)
            {
                return;
            }

            var identifierSettings = new JObject();

            ExportConfiguration(this, lexicon, identifierSettings, export: true);

            container[lexicon.GrpcDeviceServer] = identifierSettings;
        }

        private static GrpcDeviceServerIdentifier ImportConfiguration(IConfigurationLexicon lexicon, JContainer container)
        {
            // Accepts the identifier section either nested under the lexicon key or as the
            // container itself. A container that is not a JObject throws an InvalidCastException.
            var settings = (JObject) container;

            if (settings.IsPropertyPresent(lexicon.GrpcDeviceServer))
            {
                settings = (JObject) container[lexicon.GrpcDeviceServer];
            }

            // With export false, the exchange reads values into the Default fields. Keys that are
            // absent keep Default's values, so empty settings give back Default.
            var (hostname, port, hostnameIdentifier) = ExportConfiguration(Default, lexicon, settings, export: false);

            return CreateAllowingInvalidData(hostname, port, hostnameIdentifier);
        }


        /// <summary>
        /// One routine serves both directions, so the key names and their order stay the same for
        /// export and import.
        /// </summary>
        private static (string hostname, int port, string hostnameIdentifier) ExportConfiguration(GrpcDeviceServerIdentifier identifier, IConfigurationLexicon lexicon, JObject settingsJson, bool export)
        {
            string hostnameIdentifier = identifier.HostnameIdentifier;
            int port = identifier.Port;
            string hostname = identifier.Hostname;
            lexicon.ExchangeConfiguration(settingsJson, HostnameIdentifierKey, ref hostnameIdentifier, export);
            lexicon.ExchangeConfiguration(settingsJson, PortKey, ref port, export);
            lexicon.ExchangeConfiguration(settingsJson, HostnameKey, ref hostname, export);
            return (hostname, port, hostnameIdentifier);
        }

        internal void ExportJson(JObject jsonElement)
        {
            // No data present for default instance.
            if (this == Default)
            {
                return;
            }

            jsonElement[HostnameKey] = Hostname;
            jsonElement[PortKey] = Port;
            jsonElement[HostnameIdentifierKey] = HostnameIdentifier;
        }

        internal static void RemoveFromJson(JObject jsonElement)
        {
            jsonElement.Remove(HostnameKey);
            jsonElement.Remove(PortKey);
            jsonElement.Remove(HostnameIdentifierKey);
        }

        private static GrpcDeviceServerIdentifier ImportJson(JObject jsonElement)
        {
            if (!JsonContainsIdentifierData(jsonElement))
            {
                return Default;
            }

            var (hostname, port, hostnameIdentifier) = GetDataFromJson(jsonElement);

            return CreateAllowingInvalidData(hostname, port, hostnameIdentifier);
        }

        private static bool JsonContainsIdentifierData(JObject jsonElement)
        {
            return jsonElement.ContainsKey(HostnameKey) &&
                   jsonElement.ContainsKey(PortKey) &&
                   jsonElement.ContainsKey(HostnameIdentifierKey);
        }

        private static (string hostname, int port, string hostnameIdentifier) GetDataFromJson(JObject jsonElement)
        {
            string? hostname = jsonElement[HostnameKey]?.ToString();
            // A missing or non-numeric port throws here. Convert.ToInt32 with null gives 0, which
            // is then marked invalid.
            int port = Convert.ToInt32(jsonElement[PortKey]?.ToString());
            string? hostnameIdentifier = jsonElement[HostnameIdentifierKey]?.ToString();
            return (hostname!, port, hostnameIdentifier!);
        }

        private static GrpcDeviceServerIdentifier CreateAllowingInvalidData(string hostname, int port, string hostnameIdentifier)
        {
            // The identifier itself is not checked here, but a null one throws in the constructor
            // when it is upper-cased.
            bool isValid = IsHostnameValid(hostname) && IsPortValid(port);

            var grpcDeviceServerIdentifier = new GrpcDeviceServerIdentifier(hostname, port, hostnameIdentifier, isValid);

            // Data that matches Default is replaced by the shared instance, so reference-based
            // checks against Default still hold.
            if (grpcDeviceServerIdentifier == Default)
            {
                return Default;
            }

            return grpcDeviceServerIdentifier;
        }

        /// <summary>
        /// Represents the identifier of the local device server.
        /// </summary>
        public static readonly GrpcDeviceServerIdentifier Default = new GrpcDeviceServerIdentifier();
    }
}
