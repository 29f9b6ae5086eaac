// Stand-in for the PXI chassis kinds of the host's system model (NationalInstruments.Pxi.SystemModel).
using NationalInstruments.SystemModel;

namespace NationalInstruments.Pxi.SystemModel
{
    /// <summary>The kind of a PXI chassis.</summary>
    public class PxiChassisKind : ChassisKind
    {
    }

    /// <summary>The kind of a PXI Express chassis.</summary>
    public class PxieChassisKind : ChassisKind
    {
    }

    /// <summary>The kind of a PXI-1 chassis.</summary>
    public class Pxi1ChassisKind : ChassisKind
    {
    }
}
