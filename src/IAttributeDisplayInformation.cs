namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This interface represents the information to show the attribute in the instrument panel.
    /// </summary>
    public interface IAttributeDisplayInformation
    {
        /// <summary>
        /// Gets the attribute path.
        /// This path contains all relevant parent attributes for each attribute to be displayed in the instrument panel.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets the current value converted into a string.
        /// </summary>
        string FormattedCurrentValue { get; }

        /// <summary>
        /// Gets a value whether the attribute is channel based.
        /// </summary>
        bool IsChannelBased { get; }

        /// <summary>
        /// Gets the attribute channel information, if <see cref="IsChannelBased"/> is true, otherwise this value shall be <see cref="string.Empty"/>.
        /// </summary>
        string Channel { get; }
    }
}
