using NISemiconductorSpecifications = NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Attribute enum value extension methods for the TriggerType enum.
    /// </summary>
    public static class TriggerTypeExtensions
    {
        /// <summary>
        /// Gets a value denoting if the trigger type is an analog type.
        /// </summary>
        /// <param name="triggerType">Trigger type enum value</param>
        /// <returns>A value indicating if the trigger type is an analog trigger.</returns>
        public static bool IsAnalog(this TriggerType triggerType)
        {
            // Any type not listed here, including types added to the enum later, is reported as
            // not analog.
            return (triggerType == TriggerType.AnalogEdge) ||
                   (triggerType == TriggerType.AnalogLevel) ||
                   (triggerType == TriggerType.AnalogWindow) ||
                   (triggerType == TriggerType.Glitch) ||
                   (triggerType == TriggerType.Hysteresis) ||
                   (triggerType == TriggerType.Runt) ||
                   (triggerType == TriggerType.Width);
        }
    }
}
