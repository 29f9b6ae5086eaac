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
                Name = device.Name,
                Model = device.Model,
                Vendor = device.Vendor,
                SerialNumber = device.SerialNumber,
                ProductId = device.ProductId
            }));
            return Task.FromResult(response);
        }

        public override Task<EnumerateInstalledSoftwareResponse> EnumerateInstalledSoftware(EnumerateInstalledSoftwareRequest request, ServerCallContext context)
        {
            var response = new EnumerateInstalledSoftwareResponse();
            response.Software.AddRange(_content.Software.Select(software => new SoftwareProperties
            {
                PackageId = software.PackageId,
                PackageVersion = software.PackageVersion
            }));
            return Task.FromResult(response);
        }
    }
}
