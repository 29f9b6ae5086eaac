// Stand-in for the device server: answers with the calibration information it was given for a device.
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using NationalInstruments.Grpc.DeviceRestricted;

namespace GrpcDeviceServer
{
    internal sealed class CalibrationOperationsRestrictedService : CalibrationOperationsRestricted.CalibrationOperationsRestrictedBase
    {
        private readonly ServerContent _content;

        public CalibrationOperationsRestrictedService(ServerContent content)
        {
            _content = content;
        }

        public override Task<GetCalibrationInformationResponse> GetCalibrationInformation(GetCalibrationInformationRequest request, ServerCallContext context)
        {
            // The device is found by name, product id and serial number together.
            var id = request.DeviceId;
            var device = _content.Devices.FirstOrDefault(d =>
                d.Name == id.Name &&
                d.ProductId == id.ProductId &&
                d.SerialNumber == id.SerialNumber);
            if (device is null)
            {
                throw new RpcException(new Status(StatusCode.NotFound, $"No device {id.Name} with product id {id.ProductId} and serial number {id.SerialNumber}."));
            }

            var response = new GetCalibrationInformationResponse();
            var calibration = device.Calibration;
            if (calibration.SupportsInternalCalibration is bool supportsInternalCalibration)
            {
                response.SupportsInternalCalibration = supportsInternalCalibration;
            }

            if (calibration.NumberOfInternalCalibrationDetails is uint numberOfInternalCalibrationDetails)
            {
                response.NumberOfInternalCalibrationDetails = numberOfInternalCalibrationDetails;
            }

            response.InternalCalibrationLastTimes.AddRange(calibration.InternalCalibrationLastTimes.Select(Timestamp.FromDateTimeOffset));
            response.InternalCalibrationLastTemperatures.AddRange(calibration.InternalCalibrationLastTemperatures);

            if (calibration.ExternalCalibrationLastTime is { } externalCalibrationLastTime)
            {
                response.ExternalCalibrationLastTime = Timestamp.FromDateTimeOffset(externalCalibrationLastTime);
            }

            if (calibration.ExternalCalibrationLastTemperature is double externalCalibrationLastTemperature)
            {
                response.ExternalCalibrationLastTemperature = externalCalibrationLastTemperature;
            }

            if (calibration.RecommendedNextCalibrationTime is { } recommendedNextCalibrationTime)
            {
                response.RecommendedNextCalibrationTime = Timestamp.FromDateTimeOffset(recommendedNextCalibrationTime);
            }

            return Task.FromResult(response);
        }
    }
}
