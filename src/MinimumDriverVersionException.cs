using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the exception thrown when the minimum driver version is not met for an operation or instrument.
    /// </summary>
    [Serializable]
    [SuppressMessage("Reliability", "CA2229:Implement serialization constructors", Justification = "This constructor is needed for serialization when remoting. This is a sealed public type, so follow .NET recommendation and add all 4 constructors.")]
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Constructor needed for .NET serialization")]
    public sealed class MinimumDriverVersionException : Exception
    {
        /// <summary>
        /// Gets the name of the driver whose minimum driver version was not met.
        /// </summary>
        public string DriverName { get; }

        /// <summary>
        /// Gets the minimum driver version that needs to be installed for the operation or instrument.
        /// </summary>
        public string MinimumRequiredVersion { get; }

        /// <summary>
        /// Gets the server the exception was thrown for.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; }

        /// <summary>
        /// Serialization keys; GetObjectData and the serialization constructor must use the same
        /// names.
        /// </summary>
        private const string DriverNameKey = "DriverName";
        private const string MinimumRequiredVersionKey = "MinimumRequiredVersion";

        /// <summary>
        /// Maps internal version numbers to public release names; lookups are exact string matches,
        /// so "22.50" is not found.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> _publicVersionForVersionNumber = new Dictionary<string, string>
        {
            {"22.5", "2022 Q3"},
            {"22.8", "2022 Q4"},
            {"23.0", "2023 Q1"},
            {"23.3", "2023 Q2"},
            {"23.5", "2023 Q3"},
            {"23.8", "2023 Q4"},
            {"24.0", "2024 Q1"},
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="MinimumDriverVersionException"/> class.
        /// </summary>
        /// <param name="driverName">The name of the driver whose minimum version is not met.</param>
        /// <param name="minimumRequiredVersion">The minimum driver version that is required for the operation or instrument.</param>
        /// <param name="server">The server the exception is triggered for.</param>
        public MinimumDriverVersionException(string driverName, string minimumRequiredVersion, GrpcDeviceServerIdentifier server)
        {
            // This constructor sets no message, so Message is the base default text.
            DriverName = driverName;
            MinimumRequiredVersion = minimumRequiredVersion;
            Server = server;
        }

        /// <summary>
        /// These constructors leave Server null.
        /// </summary>
        public MinimumDriverVersionException(string message, string driverName, string minimumRequiredVersion)
            : base(message)
        {
            DriverName = driverName;
            MinimumRequiredVersion = minimumRequiredVersion;
        }

        public MinimumDriverVersionException(string message, string driverName, string minimumRequiredVersion, Exception innerException)
            : base(message, innerException)
        {
            DriverName = driverName;
            MinimumRequiredVersion = minimumRequiredVersion;
        }

        // this constructor needed for serialization when remoting
        private MinimumDriverVersionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Server is not stored in SerializationInfo, so a deserialized exception has a null
            // Server.
            DriverName = info.GetString(DriverNameKey);
            MinimumRequiredVersion = info.GetString(MinimumRequiredVersionKey);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Fails before writing any values when info is null.
            ArgumentNullException.ThrowIfNull(info);
            info.AddValue(DriverNameKey, DriverName);
            info.AddValue(MinimumRequiredVersionKey, MinimumRequiredVersion);

            // Important: call base.GetObjectData to get Message and InnerException.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Gets the translated key value for the specified string. If no translated key value exists, versionAsNumber is returned.
        /// </summary>
        /// <param name="versionAsNumber">The version number. Example: "22.8"</param>
        /// <returns>The public version name, or versionAsNumber when none is known.</returns>
        public static string PublicVersionForVersionNumber(string versionAsNumber)
        {
            // An unknown number returns unchanged, for example "21.0" stays "21.0"; a null
            // argument throws from the dictionary lookup.
            if (!_publicVersionForVersionNumber.TryGetValue(versionAsNumber, out var outValue))
            {
                outValue = versionAsNumber;
            }

            return outValue;
        }
    }
}
