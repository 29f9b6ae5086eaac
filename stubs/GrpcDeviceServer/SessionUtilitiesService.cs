// Stand-in for the device server: lists the devices and installed software it was given.
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using NationalInstruments.Grpc.Device;

namespace GrpcDeviceServer
{
    internal sealed class SessionUtilitiesService : SessionUtilities.SessionUtilitiesBase
    {
        private readonly ServerContent _content;

        public SessionUtilitiesService(ServerContent content)
        {
            _content = content;
        }

        public override Task<EnumerateDevicesResponse> EnumerateDevices(EnumerateDevicesRequest request, ServerCallContext context)
        {
            var response = new EnumerateDevicesResponse();
            response.Devices.AddRange(_content.Devices.Select(device => new DeviceProperties
            {
                Name = device.Name ?? string.Empty,
                Model = device.Model ?? string.Empty,
                Vendor = device.Vendor ?? string.Empty,
                SerialNumber = device.SerialNumber ?? string.Empty,
                ProductId = device.ProductId
            }));
            return Task.FromResult(response);
        }

        public override Task<EnumerateInstalledSoftwareResponse> EnumerateInstalledSoftware(EnumerateInstalledSoftwareRequest request, ServerCallContext context)
        {
            var response = new EnumerateInstalledSoftwareResponse();
            response.Software.AddRange(_content.Software
                .Where(software => request.IncludeHiddenPackages || !software.Hidden)
                .Select(software => new SoftwareProperties
                {
                    PackageId = software.PackageId ?? string.Empty,
                    PackageVersion = software.PackageVersion ?? string.Empty
                }));
            return Task.FromResult(response);
        }
    }
}
