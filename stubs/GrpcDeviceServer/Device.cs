// Stand-in for the device server: a device it serves.
namespace GrpcDeviceServer
{
    /// <summary>
    /// A device of the stand-in server.
    /// </summary>
    public sealed class Device
    {
        public string Name { get; set; } = string.Empty;

        public string Model { get; set; } = string.Empty;

        public string Vendor { get; set; } = string.Empty;

        public string SerialNumber { get; set; } = string.Empty;

        public uint ProductId { get; set; }

        /// <summary>
        /// Gets or sets the device's calibration information; an empty one when none is known.
        /// </summary>
        public Calibration Calibration { get; set; } = new Calibration();
    }
}
