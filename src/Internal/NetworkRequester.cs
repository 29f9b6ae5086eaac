/*
 * Forwards device and installed-software enumeration to a gRPC SessionUtilities client, and
 * hostname resolution to Dns. Each method passes its arguments through unchanged.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using NationalInstruments.Grpc.Device;
using static NationalInstruments.Grpc.Device.SessionUtilities;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class NetworkRequester : INetworkRequester
    {
        public async Task<EnumerateDevicesResponse> EnumerateDevicesAsync(SessionUtilitiesClient sessionClient, EnumerateDevicesRequest enumerateRequest)
        {
            // Awaits the client call, so RPC failures surface as exceptions from the returned
            // task.
            return await sessionClient.EnumerateDevicesAsync(enumerateRequest);
        }

        public async Task<EnumerateInstalledSoftwareResponse> EnumerateInstalledSoftwareAsync(SessionUtilitiesClient sessionClient, EnumerateInstalledSoftwareRequest enumerateRequest)
        {
            return await sessionClient.EnumerateInstalledSoftwareAsync(enumerateRequest);
        }

        /// <inheritdoc />
        public Task<IPHostEntry> ResolveHostnameAsync(string hostname, CancellationToken cancellationToken)
        {
            // Returns the Dns task without awaiting it, and passes the cancellation token through.
            return Dns.GetHostEntryAsync(hostname, cancellationToken);
        }
    }
}
