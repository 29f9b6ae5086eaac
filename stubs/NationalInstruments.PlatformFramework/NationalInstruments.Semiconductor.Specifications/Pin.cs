// Stand-in for NationalInstruments.Semiconductor.Specifications.Pin of the maker's semiconductor specifications assembly.
namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// A DUT pin or system pin of a pin map.
    /// </summary>
    public sealed class Pin
    {
        /// <summary>Constructs a pin.</summary>
        public Pin(string name, bool isSystemPin)
        {
            Name = name;
            IsSystemPin = isSystemPin;
        }

        /// <summary>The pin name.</summary>
        public string Name { get; }

        /// <summary>Whether the pin is a system pin, shared by all sites.</summary>
        public bool IsSystemPin { get; }
    }
}
