// Stand-in for NationalInstruments.SystemManagement.ITree of the host's system model.
namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// The root of a tree of system model content.
    /// </summary>
    public interface ITree
    {
    }
}
