using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using NationalInstruments.Core;
using NationalInstruments.Grpc.DeviceRestricted;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Quasi-calibration information regarding a given PXI device, per its grpc driver's C-driver API.
    /// </summary>
    internal sealed class GrpcCalibrationInformation : ICalibrationInformation
    {
        #region Construction

        /// <summary>
		/// Creates an instance of the GrpcCalibrationInformation class.
		/// </summary>
		/// <param name="deviceInformation">The device information that allows the grpc driver to uniquely identify the appropriate device.</param>
        /// <param name="grpcDeviceServerManager">The grpc server manager that allows this instance to communicate with a remote device.</param>
        /// <returns>An instance of the GrpcCalibrationInformation class.</returns>
        public static async Task<GrpcCalibrationInformation> CreateAsync(IDeviceInformation deviceInformation, IGrpcDeviceServerManager grpcDeviceServerManager)
        {
            var response = await GetCalibrationInformationAsync(deviceInformation, grpcDeviceServerManager);

            // A null response means no client could be created or the call failed; the instance
            // then keeps only the serial number and all other values stay at their unknown
            // defaults.
            if (response == null)
            {
                return new GrpcCalibrationInformation(deviceInformation.SerialNumber);
            }

            return new GrpcCalibrationInformation(deviceInformation.SerialNumber, response);
        }

        private static async Task<GetCalibrationInformationResponse?> GetCalibrationInformationAsync(IDeviceInformation deviceInformation, IGrpcDeviceServerManager grpcDeviceServerManager)
        {
            // Throws when the device's server is not remote, so this type can only describe
            // devices reached through a gRPC server.
            Verifier.VerifyArgument(deviceInformation.Server, deviceInformation.Server.IsRemote, nameof(deviceInformation.Server), "GrpcCalibrationInformation requires a remote device.");

            var calibrationOperationsRestrictedClient = CreateGrpcCalibrationOperationsRestrictedClient(grpcDeviceServerManager, deviceInformation.Server);
            if (calibrationOperationsRestrictedClient == null)
            {
                return null;
            }

            try
            {
                // The server identifies the device by name, product id and serial number together,
                // so all three must match what it enumerated.
                var deviceId = new DeviceId
                {
                    Name = deviceInformation.Name,
                    ProductId = (uint)deviceInformation.ProductIdentifier,
                    SerialNumber = deviceInformation.SerialNumber
                };

                var request = new GetCalibrationInformationRequest { DeviceId = deviceId };
                var response = await calibrationOperationsRestrictedClient.GetCalibrationInformationAsync(request);
                return response;
            }
            catch (RpcException exception)
            {
                // RPC failures are logged and turned into a null response so a lost server yields
                // unknown calibration data instead of an exception.
                Log.LogError(0, exception, "Exception occured when querying calibration information for remote device.");
                return null;
            }
        }

		private static CalibrationOperationsRestricted.CalibrationOperationsRestrictedClient? CreateGrpcCalibrationOperationsRestrictedClient(IGrpcDeviceServerManager grpcDeviceServerManager, GrpcDeviceServerIdentifier server)
		{
			try
			{
				// Only reuses an existing connection; if the server was never connected the lookup
				// throws KeyNotFoundException and no client is created.
				var connectionInfo = grpcDeviceServerManager.GetAlreadyConnectedServerInfo(server);
				var channel = connectionInfo.Channel;
                return new NationalInstruments.Grpc.DeviceRestricted.CalibrationOperationsRestricted.CalibrationOperationsRestrictedClient(channel);
            }
			catch (KeyNotFoundException exception)
			{
				Log.LogError(0, exception, "The server for the already enumerated device could not be found.");
				return null;
			}
		}

		private GrpcCalibrationInformation(string serialNumber)
        {
            SerialNumber = serialNumber;
        }

        private GrpcCalibrationInformation(string serialNumber, GetCalibrationInformationResponse response)
            : this(serialNumber)
        {
            // Optional proto fields are read only when present, so an absent field leaves the
            // property at its default instead of zero or false.
            if (response.HasSupportsInternalCalibration)
            {
                IsSelfCalibrationSupported = response.SupportsInternalCalibration;
            }

            uint numberOfInternalCalibrationDetails = 0;
            if (response.HasNumberOfInternalCalibrationDetails)
            {
                numberOfInternalCalibrationDetails = response.NumberOfInternalCalibrationDetails;
            }

            // Self-calibration dates and temperatures are used only when the device reports
            // support and at least one internal detail, and only the first entry of each list is
            // taken.
            if (IsSelfCalibrationSupported && numberOfInternalCalibrationDetails > 0)
            {
				if (ListHelper.GetLength(response.InternalCalibrationLastTimes) > 0)
				{
					// Protobuf timestamps convert to UTC, so they are shifted to local time for
					// display.
					SelfCalibrationLastDateTime = response.InternalCalibrationLastTimes.First().ToDateTime().ToLocalTime();
				}

				if (ListHelper.GetLength(response.InternalCalibrationLastTemperatures) > 0)
				{
					SelfCalibrationLastTemperature = response.InternalCalibrationLastTemperatures.First();
				}
            }

            if (response.ExternalCalibrationLastTime != null)
            {
                ExternalCalibrationLastDateTime = response.ExternalCalibrationLastTime.ToDateTime().ToLocalTime();
            }

            if (response.HasExternalCalibrationLastTemperature)
            {
                ExternalCalibrationLastTemperature = response.ExternalCalibrationLastTemperature;
            }

            if (response.RecommendedNextCalibrationTime != null)
            {
                NextRecommendedExternalCalibration = response.RecommendedNextCalibrationTime.ToDateTime().ToLocalTime();
            }
        }
        #endregion Construction

        #region ICalibrationInformation

        /// <summary>
        /// Gets a value indicating whether the device supports self-calibration.
        /// </summary>
        /// <value>Whether the device supports self-calibration.</value>
        public bool IsSelfCalibrationSupported { get; }

        /// <summary>
        /// Gets a value indicating the date and time the device self-calibration was last performed.
        /// </summary>
        /// <value>The date and time the device self-calibration was last performed.</value>
        public DateTime SelfCalibrationLastDateTime { get; } = Constants.Calibration.UnknownCalibrationDate;

        /// <summary>
        /// Gets a value indicating the temperature when the device self-calibration was last performed.
        /// </summary>
        /// <value>The temperature when the device self-calibration was last performed.</value>
        public double SelfCalibrationLastTemperature { get; } = double.MinValue;

        /// <summary>
        /// Gets a value indicating the date and time the device external calibration was last performed.
        /// </summary>
        /// <value>The date and time the device external calibration was last performed.</value>
        public DateTime ExternalCalibrationLastDateTime { get; } = Constants.Calibration.UnknownCalibrationDate;

        /// <summary>
        /// Gets a value indicating the temperature when the device external calibration was last performed.
        /// </summary>
        /// <value>The temperature when the device external calibration was last performed.</value>
        public double ExternalCalibrationLastTemperature { get; } = double.MinValue;

        /// <summary>
        /// Gets a value indicating the instrument manufacturer's recommended date and time for the next external calibration.
        /// </summary>
        /// <value>The instrument manufacturer's recommended date and time for the next external calibration.</value>
        public DateTime NextRecommendedExternalCalibration { get; } = Constants.Calibration.UnknownCalibrationDate;

        /// <inheritdoc/>
        public string SerialNumber { get; }

        #endregion ICalibrationInformation
    }
}
