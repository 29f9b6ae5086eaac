// Stand-in for the operation modes of NationalInstruments.SystemApi.SystemManagement of the maker's system API.
namespace NationalInstruments.SystemApi.SystemManagement
{
    /// <summary>
    /// How a device is reset.
    /// </summary>
    public enum ResetMode
    {
    }

    /// <summary>
    /// How a device tests itself.
    /// </summary>
    public enum SelfTestMode
    {
    }

    /// <summary>
    /// How an item is deleted.
    /// </summary>
    public enum DeleteMode
    {
    }

    /// <summary>
    /// How a change of a resource is made.
    /// </summary>
    public enum ResourceChangeMode
    {
    }
}
