// Stand-in for the resource change types of NationalInstruments.SystemApi.SystemManagement of the maker's system API.
namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// Describes a change of a resource.
    /// </summary>
    public class ResourceChangeDescriptor
    {
    }

    /// <summary>
    /// The context a change of a resource is made in.
    /// </summary>
    public interface IResourceChangeContext
    {
    }
}
