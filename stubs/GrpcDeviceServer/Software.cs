// Stand-in for the device server: a software package it reports as installed.
namespace GrpcDeviceServer
{
    /// <summary>
    /// An installed software package of the stand-in server.
    /// </summary>
    public sealed class Software
    {
        public string PackageId { get; set; } = string.Empty;

        public string PackageVersion { get; set; } = string.Empty;
    }
}
