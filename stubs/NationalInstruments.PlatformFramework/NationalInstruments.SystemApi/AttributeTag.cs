// Stand-in for NationalInstruments.SystemApi.AttributeTag of the maker's system API.
namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// The properties a device is described by in a property bag.
    /// </summary>
    public enum AttributeTag
    {
        NumberOfDrivers,
        DriverProgName0,
        DriverItemName0,
        DriverUserAlias0,
        ModelName,
        ModelNumber,
        VendorName,
        SerialNumber
    }
}
