// Stand-in for NationalInstruments.SystemModel.HardwareKind of the host's system model.
namespace NationalInstruments.SystemModel
{
    /// <summary>
    /// The kind of system model content that stands for hardware.
    /// </summary>
    public class HardwareKind
    {
    }
}
