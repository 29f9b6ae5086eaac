using Grpc.Core;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Internal;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Utilities class for remediating remote software mismatches
    /// </summary>
    public static class RemoteSoftwareUtilities
    {
        #region Methods

        /// <summary>
        /// Method that determines if the driver requirements that are specified on the dependent framework are met on the remote grpc-device-server
        /// </summary>
        /// <param name="serverManager">Reference to grpc device server maanger interface for obtaining remote server information</param>
        /// <param name="server">Grpc device server to check for framework requirements</param>
        /// <param name="packageName">The name of the package as it appears on the GrpcDeviceServer's device property response. eg. IviScopeDriverPackage</param>
        /// <param name="minimumVersion">The minimum required version of driver software.</param>
        /// <returns>A boolean whether or not driver requirements are met on remote grpc-device-server.</returns>
        public static async Task<bool> AreDriverRequirementsMetOnRemoteServerAsync(IGrpcDeviceServerManager serverManager, GrpcDeviceServerIdentifier server, string packageName, string minimumVersion)
        {
            // Local servers are always reported as not meeting the requirements; only remote
            // servers are checked.
            if (!server.IsRemote)
            {
                return false;
            }

            var info = await serverManager.ConnectAsync(server);
            if (info.GrpcStatus.StatusCode != StatusCode.OK)
            {
                return true;
            }

            // The package id must match exactly (ordinal, case-sensitive); if several entries
            // match, the first one wins.
            var driverSoftware = info.Software.FirstOrDefault(sw => sw.PackageId.Equals(packageName));
            if (driverSoftware != null)
            {
                try
                {
                    // Both strings go through the same parse before comparing as Version values. A
                    // missing build part ranks lower, so installed "20.5" is below a minimum of
                    // "20.5.0".
                    var driverInstalledVersion = ValidateAndTransformVersionString(driverSoftware.PackageVersion);
                    var minimumRequiredVersion = ValidateAndTransformVersionString(minimumVersion);
                    if (driverInstalledVersion >= minimumRequiredVersion)
                    {
                        return true;
                    }
                }
                catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
                {
                    // An unparsable version is logged and reported as not met instead of
                    // propagating.
                    Log.ReportErrorInternal(0, ex, ex.Message);
                    return false;
                }
            }

            // If driverSoftware is null, then the driver isn't installed on the server.
            return false;
        }

        private static Version ValidateAndTransformVersionString(string version)
        {
            // Only the first match is used and any surrounding text is ignored. For example,
            // "v21.3.1f2" yields group 1 "21.3" and group 2 ".1", which gives 21.3.1.
            var versionMatch = new Regex(@"([0-9]+[.][0-9]+)([.][0-9]+)*");
            var matchResult = versionMatch.Match(version);
            if (!matchResult.Success)
            {
                throw new FormatException("Version " + version + " requires at least a major and minor version (e.g., \"20.5\")");
            }

            // Combine Major.Minor + Build, then feed it to the version constructor.
            string majorMinor = matchResult.Groups[1].ToString();
            string build = string.Empty;
            if (matchResult.Groups.Count > 1)
            {
                build = matchResult.Groups[2].ToString();
            }
            // Version throws if a component exceeds the Int32 range.
            return new Version(majorMinor + build);
        }

        #endregion
    }
}
