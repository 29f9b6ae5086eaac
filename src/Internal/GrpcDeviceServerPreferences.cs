using Newtonsoft.Json;

using NationalInstruments.Core;
using System;
using System.Linq;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Persists the list of remote servers the user has connected to and the user's default remote server.
    /// </summary>
    internal static class GrpcDeviceServerPreferences
    {
        private const string OptionName = "GrpcServers";
        private const string DefaultServerOptionName = "DefaultGrpcServer";

        /// <summary>
        /// Used to add a server ID to the list of recent remote servers and set as the default if relevant.
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="newServerId"/> is the Local server or is already in the list of recent servers.</exception>
        public static void Add(GrpcDeviceServerIdentifier newServerId)
        {
            // The Local server is the implicit fallback returned by GetDefault, so it is never
            // stored in the list.
            Verifier.VerifyArgument(newServerId, newServerId != GrpcDeviceServerIdentifier.Default, nameof(newServerId), "Cannot add the Local server to the preferences.");

            // The stored list is rebuilt into a set each time; a hand-edited preference containing
            // duplicates collapses to one entry here.
            var connectedServers = GetAll().ToHashSet();
            // HashSet.Add returns false for an existing entry, so the duplicate check and the
            // insertion are one step.
            Verifier.VerifyArgument(newServerId, connectedServers.Add(newServerId), nameof(newServerId), "Cannot add a server to the preferences more than once.");

            var connectionsAsString = JsonConvert.SerializeObject(connectedServers);
            PreferencesHelper.SetPreference(typeof(GrpcDeviceServerPreferences), OptionName, connectionsAsString);

            // The first remote server added becomes the default; later additions leave the
            // existing default alone.
            if (connectedServers.Count == 1)
            {
                SetDefaultCore(newServerId);
            }
        }

        /// <summary>
        /// Clears any reference to the given server from the preferences.
        /// </summary>
        public static void Remove(GrpcDeviceServerIdentifier serverId)
        {
            // Local or other non-remote identifiers are never stored, so there is nothing to
            // remove.
            if (!serverId.IsRemote)
            {
                return;
            }

            var connectedServers = GetAll().ToHashSet();

            if (connectedServers.Remove(serverId))
            {
                // Removing the last server clears both options, so GetDefault falls back to the
                // Local server.
                if (connectedServers.Count == 0)
                {
                    PreferencesHelper.ClearPreference(typeof(GrpcDeviceServerPreferences), OptionName);
                    PreferencesHelper.ClearPreference(typeof(GrpcDeviceServerPreferences), DefaultServerOptionName);
                }
                else
                {
                    var connectionsAsString = JsonConvert.SerializeObject(connectedServers);
                    PreferencesHelper.SetPreference(typeof(GrpcDeviceServerPreferences), OptionName, connectionsAsString);

                    // Only when the removed server was the default is a new one picked; HashSet
                    // order is unspecified, so which remaining server becomes default is not
                    // predictable.
                    if (serverId == GetDefault())
                    {
                        SetDefaultCore(connectedServers.First());
                    }
                }
            }
        }

        public static IEnumerable<GrpcDeviceServerIdentifier> GetAll()
        {
            // An unset preference yields an empty string, and Json.NET deserializes that to null,
            // which the null-coalescing turns into an empty list.
            var connectionStrings = PreferencesHelper.GetPreference(typeof(GrpcDeviceServerPreferences), OptionName, string.Empty);
            return JsonConvert.DeserializeObject<IEnumerable<GrpcDeviceServerIdentifier>>(connectionStrings) ?? Enumerable.Empty<GrpcDeviceServerIdentifier>();
        }

        public static GrpcDeviceServerIdentifier GetDefault()
        {
            var defaultAsString = PreferencesHelper.GetPreference(typeof(GrpcDeviceServerPreferences), DefaultServerOptionName, string.Empty);
            // An empty or missing value deserializes to null and means the Local server.
            return JsonConvert.DeserializeObject<GrpcDeviceServerIdentifier>(defaultAsString) ?? GrpcDeviceServerIdentifier.Default;
        }

        /// <summary>
        /// Sets the new default server.
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="defaultServerId"/> is not in the list of recent servers.</exception>
        public static void SetDefault(GrpcDeviceServerIdentifier defaultServerId)
        {
            var connectedServers = GetAll().ToHashSet();
            // A default must already be in the recent list, which keeps the default and the list
            // consistent.
            Verifier.VerifyArgument(defaultServerId, connectedServers.Contains(defaultServerId), nameof(defaultServerId), "Cannot set a server that has not been added as default.");
            SetDefaultCore(defaultServerId);
        }

        /// <summary>
        /// Writes the default without checking membership; callers must ensure the server is in the
        /// list.
        /// </summary>
        private static void SetDefaultCore(GrpcDeviceServerIdentifier defaultServerId)
        {
            var defaultAsString = JsonConvert.SerializeObject(defaultServerId);
            PreferencesHelper.SetPreference(typeof(GrpcDeviceServerPreferences), DefaultServerOptionName, defaultAsString);
        }
    }
}
