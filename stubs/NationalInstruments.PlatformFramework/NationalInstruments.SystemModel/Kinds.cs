// Stand-in for the hardware kinds of the host's system model (NationalInstruments.SystemModel).
namespace NationalInstruments.SystemModel
{
    /// <summary>The kind of a device.</summary>
    public class DeviceKind : HardwareKind
    {
    }

    /// <summary>The kind of a module, such as a C Series module.</summary>
    public class ModuleKind : HardwareKind
    {
    }

    /// <summary>The kind of a chassis.</summary>
    public class ChassisKind : HardwareKind
    {
    }

    /// <summary>The kind of an accessory, such as a terminal block.</summary>
    public class AccessoryKind : HardwareKind
    {
    }

    /// <summary>The kind of a slot of a chassis.</summary>
    public class SlotKind
    {
    }

    /// <summary>The kind of the connector an accessory is installed in.</summary>
    public class AccessorySlotKind
    {
    }

    /// <summary>The kind of a remote system that hardware sits under.</summary>
    public class RemoteSystemKind
    {
    }
}
