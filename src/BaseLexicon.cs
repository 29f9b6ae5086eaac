using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// Disables missing documentation comment compiler warnings.
#pragma warning disable 1591

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Base implementation of ILexicon providing common functionality
    /// </summary>
    public abstract class BaseLexicon : ILexicon
    {
        /// <summary>
        /// These key strings are written into saved settings, so renaming them would break reading
        /// files that were already saved.
        /// </summary>
        const string ApplicationFormatVersionKey = "Application Format Version";
        const string FormatVersionKey = "Format Version";
        private static readonly JObject _emptyJson = new JObject();

        protected BaseLexicon()
        {
            var assemblyVersion = typeof(BaseLexicon).Assembly.GetName().Version;
            double applicationVersion = double.Parse(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", assemblyVersion.Major, assemblyVersion.Minor), CultureInfo.InvariantCulture);

            // CanonicalVersion is abstract and is read here during base construction, so an
            // override must not depend on derived-class fields.
            Version = CanonicalVersion;
            ApplicationVersion = applicationVersion;
        }

        /// <summary>
        /// Latest canonical version
        /// </summary>
        public abstract int CanonicalVersion { get; }

        /// <summary>
        /// List of versions that the current implementation can process
        /// </summary>
        public abstract IEnumerable<CompatibleLexiconVersion> CompatibleVersions { get; }

        /// <summary>
        /// Gets the current format version
        /// </summary>
        public int Version { get; private set; }

        /// <summary>
        /// Gets the current canonical version
        /// </summary>
        public double ApplicationVersion { get; private set; }

        /// <summary>
        /// Gets the canonical version key
        /// </summary>
        public string FormatVersion => FormatVersionKey;

        /// <summary>
        /// Gets the canonical application version key
        /// </summary>
        public string ApplicationFormatVersion => ApplicationFormatVersionKey;

        /// <summary>
        /// Gets an empty JSON string.
        /// </summary>
        public static string EmptyJsonString => _emptyJson.ToString();

        /// <summary>
        /// Parses JSON string into JSON container object.
        /// </summary>
        /// <param name="jsonString">JSON string.</param>
        /// <returns>Parsed JSON object.</returns>
        public static JObject ParseJson(string jsonString)
        {
            // Null or empty input is treated as an empty object instead of being passed to the
            // parser.
            if (string.IsNullOrEmpty(jsonString))
            {
                jsonString = EmptyJsonString;
            }

            return JObject.Parse(jsonString);
        }

        /// <summary>
        /// Gets the Lexicon Format Version
        /// </summary>
        /// <param name="container">JSON container to extract version from</param>
        /// <returns>Version of the Lexicon used to serialize the container</returns>
        public int GetFormatVersionFromJson(JContainer container)
        {
            // A container with no "Format Version" key yields 0.
            var version = 0;
            ExchangeKeyValuePair(container, FormatVersion, ref version, false);

            return version;
        }

        /// <summary>
        /// Safely read or update variable value from or to JSON container
        /// </summary>
        /// <param name="container">The JSON container</param>
        /// <param name="key">The key</param>
        /// <param name="value">The variable</param>
        /// <param name="export">If true, export JSON container represenation to the variable, otherwise import JSON container from variable</param>
        protected void ExchangeKeyValuePair<TData>(JContainer container, string key, ref TData value, bool export)
        {
            // The container must be a JObject, otherwise the cast throws.
            var root = (JObject)container;

            if (export)
            {
                // On export the key is overwritten if present. A null value serializes as a JSON
                // null token.
                root[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                return;
            }

            // On import a missing key leaves value unchanged, so the caller's initial value acts
            // as the default.
            if (root.IsPropertyPresent(key))
            {
                value = root[key].ToObject<TData>();
            }
        }

        /// <summary>
        /// Asserts that the current implementation supports the canonical version
        /// </summary>
        [Conditional("DEBUG")]
        private void CheckLexicon()
        {
            System.Diagnostics.Debug.Assert(CompatibleVersions.Any(x => x.FormatVersion == CanonicalVersion),
                         "Current implementation does not support current canonical version");
        }
    }
}
