/*
 * Tests that a device reached over gRPC gets its calibration information from the device server
 * started in each test, and that a local device gets it from values that discovery stored on its
 * system model content. Each remote test starts a server with the shared content and connects the
 * framework's manager to it by the server's port. It removes the server in a finally block, so the
 * connection does not outlive the test. Where the source gives no value, dates stay at the unknown
 * date and temperatures at double.MinValue.
 */
using System;
using System.Threading.Tasks;
using GrpcDeviceServer;
using NationalInstruments.InstrumentFramework.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The calibration information of a remote device, from the stand-in server's calibration call, and of a local
    /// one, from what discovery read.
    /// </summary>
    [Collection(RemoteDeviceServer.Collection)]
    public class CalibrationInformationTests
    {
        /// <summary>
        /// The tests expect this date for every absent calibration date: no details, unsupported
        /// self-calibration, an unknown device and an unconnected server.
        /// </summary>
        private static readonly DateTime Unknown = Constants.Calibration.UnknownCalibrationDate;

        [Fact]
        public async Task TheCalibrationOfARemoteDeviceComesFromItsServer()
        {
            await using var server = await DeviceServer.StartAsync(RemoteDeviceServer.Content());
            using var framework = new RemoteDeviceServer();
            var id = new GrpcDeviceServerIdentifier("127.0.0.1", server.Port);
            // The manager must be connected to the server before CreateAsync runs; without a
            // connection, the third test shows that every date stays unknown.
            await framework.Manager.ConnectAsync(id);
            try
            {
                // The fake's name, product id and serial number match the first device of the
                // server content, so the server finds it; the second test changes that device's
                // calibration.
                var calibration = await GrpcCalibrationInformation.CreateAsync(Device("Dev1", 0x1234, "01ABCDEF", id), framework.Manager);

                Assert.True(calibration.IsSelfCalibrationSupported);
                // The server's times are in UTC and the result holds them in local time, so the
                // expected values go through ToLocalTime; temperatures come through unchanged.
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc).ToLocalTime(), calibration.SelfCalibrationLastDateTime);
                Assert.Equal(31.5, calibration.SelfCalibrationLastTemperature);
                Assert.Equal(new DateTime(2023, 5, 1, 10, 0, 0, DateTimeKind.Utc).ToLocalTime(), calibration.ExternalCalibrationLastDateTime);
                Assert.Equal(24.0, calibration.ExternalCalibrationLastTemperature);
                Assert.Equal(new DateTime(2025, 5, 1, 10, 0, 0, DateTimeKind.Utc).ToLocalTime(), calibration.NextRecommendedExternalCalibration);
                Assert.Equal("01ABCDEF", calibration.SerialNumber);
            }
            finally
            {
                await framework.Manager.RemoveServerAsync(id);
            }
        }

        [Fact]
        public async Task SelfCalibrationIsReadOnlyWhenSupportedWithDetailsAndAbsentValuesStayUnknown()
        {
            // The content is kept so the test can change the server's device between calls; each
            // CreateAsync sees the change.
            var content = RemoteDeviceServer.Content();
            await using var server = await DeviceServer.StartAsync(content);
            using var framework = new RemoteDeviceServer();
            var id = new GrpcDeviceServerIdentifier("127.0.0.1", server.Port);
            await framework.Manager.ConnectAsync(id);
            var device = Device("Dev1", 0x1234, "01ABCDEF", id);
            try
            {
                // With zero internal calibration details, support still reads true but the last
                // self-calibration date and temperature stay unknown.
                content.Devices[0].Calibration.NumberOfInternalCalibrationDetails = 0;
                var calibration = await GrpcCalibrationInformation.CreateAsync(device, framework.Manager);
                Assert.True(calibration.IsSelfCalibrationSupported);
                Assert.Equal(Unknown, calibration.SelfCalibrationLastDateTime);
                Assert.Equal(double.MinValue, calibration.SelfCalibrationLastTemperature);

                // Details are present but support is off, and the date stays unknown, so the
                // details count only when self-calibration is supported.
                content.Devices[0].Calibration.NumberOfInternalCalibrationDetails = 1;
                content.Devices[0].Calibration.SupportsInternalCalibration = false;
                calibration = await GrpcCalibrationInformation.CreateAsync(device, framework.Manager);
                Assert.False(calibration.IsSelfCalibrationSupported);
                Assert.Equal(Unknown, calibration.SelfCalibrationLastDateTime);

                // An empty Calibration message leaves everything unset: no self-calibration
                // support, and the external date, external temperature and next recommended date
                // are all unknown.
                content.Devices[0].Calibration = new Calibration();
                calibration = await GrpcCalibrationInformation.CreateAsync(device, framework.Manager);
                Assert.False(calibration.IsSelfCalibrationSupported);
                Assert.Equal(Unknown, calibration.ExternalCalibrationLastDateTime);
                Assert.Equal(double.MinValue, calibration.ExternalCalibrationLastTemperature);
                Assert.Equal(Unknown, calibration.NextRecommendedExternalCalibration);
            }
            finally
            {
                await framework.Manager.RemoveServerAsync(id);
            }
        }

        [Fact]
        public async Task AnUnknownDeviceOrAnUnconnectedServerGivesUnknownCalibrationAndALocalDeviceIsRejected()
        {
            await using var server = await DeviceServer.StartAsync(RemoteDeviceServer.Content());
            using var framework = new RemoteDeviceServer();
            var id = new GrpcDeviceServerIdentifier("127.0.0.1", server.Port);

            // Not connected yet: no connection is opened for the calibration.
            var calibration = await GrpcCalibrationInformation.CreateAsync(Device("Dev1", 0x1234, "01ABCDEF", id), framework.Manager);
            // The serial number still comes from the device passed in, and IsServerConnected stays
            // false after the call.
            Assert.Equal(Unknown, calibration.ExternalCalibrationLastDateTime);
            Assert.Equal("01ABCDEF", calibration.SerialNumber);
            Assert.False(framework.Manager.IsServerConnected(id));

            await framework.Manager.ConnectAsync(id);
            try
            {
                // The server knows the device by name, product id and serial number together.
                calibration = await GrpcCalibrationInformation.CreateAsync(Device("Dev1", 0x9999, "01ABCDEF", id), framework.Manager);
                // Product id 0x9999 matches no device on the connected server, so every value
                // except the serial number stays unknown.
                Assert.False(calibration.IsSelfCalibrationSupported);
                Assert.Equal(Unknown, calibration.ExternalCalibrationLastDateTime);
                Assert.Equal("01ABCDEF", calibration.SerialNumber);
            }
            finally
            {
                await framework.Manager.RemoveServerAsync(id);
            }

            // A device whose server is GrpcDeviceServerIdentifier.Default is local, and
            // CreateAsync throws ArgumentException for it; the next test reads such a device
            // through CalibrationInformation instead.
            await Assert.ThrowsAsync<ArgumentException>(() =>
                GrpcCalibrationInformation.CreateAsync(Device("Dev1", 0x1234, "01ABCDEF", GrpcDeviceServerIdentifier.Default), framework.Manager));
        }

        [Fact]
        public void TheCalibrationOfALocalDeviceComesFromWhatDiscoveryReadAndIsUnknownWhereItReadNothing()
        {
            // A bare system model content acts as the local device; the SetValue calls below give
            // it the discovery symbols that CalibrationInformation is expected to read.
            var device = new SourceModel.SystemModelContent("Dev1", new NationalInstruments.SystemModel.DeviceKind());
            var selfCalibrated = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);
            device.SetValue(SystemManagement.DiscoverySymbols.SupportsSelfCalibration, true);
            // The expected self-calibration values are those of the first entry, which is also the
            // one with the newer date.
            device.SetValue(SystemManagement.DiscoverySymbols.SelfCalibrationData, new[]
            {
                new SystemManagement.CalibrationData(selfCalibrated, 31.5),
                new SystemManagement.CalibrationData(selfCalibrated.AddYears(-1), 29.0)
            });
            // Only dates are set for external calibration, so its temperature is expected to be
            // double.MinValue.
            device.SetValue(SystemManagement.DiscoverySymbols.ExternalCalibrationDate, selfCalibrated.AddYears(-1));
            device.SetValue(SystemManagement.DiscoverySymbols.ExternalCalibrationDueDate, selfCalibrated.AddYears(1));
            device.SetValue(SystemManagement.DiscoverySymbols.SerialNumber, "01ABCDEF");

            var calibration = new CalibrationInformation(device);
            Assert.True(calibration.IsSelfCalibrationSupported);
            // The stored date is expected as it is, with no ToLocalTime, unlike the remote case.
            Assert.Equal(selfCalibrated, calibration.SelfCalibrationLastDateTime);
            Assert.Equal(31.5, calibration.SelfCalibrationLastTemperature);
            Assert.Equal(selfCalibrated.AddYears(-1), calibration.ExternalCalibrationLastDateTime);
            Assert.Equal(double.MinValue, calibration.ExternalCalibrationLastTemperature);
            Assert.Equal(selfCalibrated.AddYears(1), calibration.NextRecommendedExternalCalibration);
            Assert.Equal("01ABCDEF", calibration.SerialNumber);

            // An empty self-calibration array gives the unknown date even though support stays
            // set; a second content with no symbols at all gives false or unknown for every value
            // checked.
            device.SetValue(SystemManagement.DiscoverySymbols.SelfCalibrationData, Array.Empty<SystemManagement.CalibrationData>());
            var unknown = new CalibrationInformation(new SourceModel.SystemModelContent("Dev2", new NationalInstruments.SystemModel.DeviceKind()));
            Assert.Equal(Unknown, new CalibrationInformation(device).SelfCalibrationLastDateTime);
            Assert.False(unknown.IsSelfCalibrationSupported);
            Assert.Equal(Unknown, unknown.SelfCalibrationLastDateTime);
            Assert.Equal(double.MinValue, unknown.SelfCalibrationLastTemperature);
            Assert.Equal(Unknown, unknown.NextRecommendedExternalCalibration);
        }

        /// <summary>
        /// Builds a fake IDeviceInformation from name and value pairs for the four properties these
        /// tests set.
        /// </summary>
        private static IDeviceInformation Device(string name, ulong productIdentifier, string serialNumber, GrpcDeviceServerIdentifier server) =>
            Fake<IDeviceInformation>.Create(("Name", name), ("ProductIdentifier", productIdentifier), ("SerialNumber", serialNumber), ("Server", server));
    }
}
