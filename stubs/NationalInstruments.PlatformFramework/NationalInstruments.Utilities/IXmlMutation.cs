// Stand-in for NationalInstruments.Utilities.IXmlMutation of the host's source model persistence.
namespace NationalInstruments.Utilities
{
    /// <summary>
    /// A change that updates the XML of a file saved with an older namespace version.
    /// </summary>
    public interface IXmlMutation
    {
    }
}
