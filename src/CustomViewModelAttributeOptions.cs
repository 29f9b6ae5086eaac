namespace NationalInstruments.InstrumentFramework
{
    using System;

    /// <summary>
    /// Defines the options supported by a custom attribute panel creation.
    /// </summary>
    [Flags]
    public enum CustomViewModelAttributeOptions
    {
        /// <summary>
        /// No custom option enabled.
        /// </summary>
        None,

        /// <summary>
        /// Uses the current value as the tooltip.
        /// </summary>
        UseCurrentValueAsTooltip
    }
}
