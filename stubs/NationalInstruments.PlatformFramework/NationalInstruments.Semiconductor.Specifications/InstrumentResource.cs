// Stand-in for NationalInstruments.Semiconductor.Specifications.InstrumentResource of the maker's semiconductor specifications assembly.
namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A resource (device) of a pin map instrument.
    /// </summary>
    public sealed class InstrumentResource
    {
        /// <summary>Constructs a resource with its name.</summary>
        public InstrumentResource(string name)
        {
            Name = name;
        }

        /// <summary>The resource name, that is the device name.</summary>
        public string Name { get; }
    }
}
