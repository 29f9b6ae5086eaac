/*
 * Groups the network calls used to reach a gRPC device server: host name resolution, and listing
 * the devices and installed software through a session client.
 */
using static NationalInstruments.Grpc.Device.SessionUtilities;
using NationalInstruments.Grpc.Device;
using System.Net;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal interface INetworkRequester
    {
        /// <summary>
        /// Default interface method that forwards with CancellationToken.None, so implementers only
        /// have to supply the cancellable overload.
        /// </summary>
        public Task<IPHostEntry> ResolveHostnameAsync(string hostname) => ResolveHostnameAsync(hostname, System.Threading.CancellationToken.None);
        public Task<IPHostEntry> ResolveHostnameAsync(string hostname, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// The session client is passed on each call rather than held by the requester.
        /// </summary>
        public Task<EnumerateDevicesResponse> EnumerateDevicesAsync(SessionUtilitiesClient sessionClient, EnumerateDevicesRequest enumerateRequest);

        public Task<EnumerateInstalledSoftwareResponse> EnumerateInstalledSoftwareAsync(SessionUtilitiesClient sessionClient, EnumerateInstalledSoftwareRequest enumerateRequest);
    }
}
