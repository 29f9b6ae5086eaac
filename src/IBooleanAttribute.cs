namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a simple On/Off attribute type, such as Enabled or Active.
    /// </summary>
    public interface IBooleanAttribute : IAttribute, IBooleanViewModelAttributeFactory, IEnumViewModelAttributeFactory
    {
        /// <summary>
        /// Gets or sets the current value hardware of the attribute.
        /// </summary>
        bool CurrentValue { get; set; }

        /// <summary>
        /// Gets the current value of the attribute as <see cref="string"/>.
        /// </summary>
        string CurrentValueAsString { get; }

        /// <summary>
        /// Gets the true value of the attribute as <see cref="string"/>.
        /// </summary>
        string TrueValueAsString { get; }

        /// <summary>
        /// Gets the false value of the attribute as <see cref="string"/>.
        /// </summary>
        string FalseValueAsString { get; }

        /// <summary>
        /// Duplicates an instance of this class.
        /// </summary>
        /// <returns>The duplicate instance.</returns>
        /// <remarks>Helper function made public to aide instrument drivers when implementing CloneTo method</remarks>
        IBooleanAttribute Duplicate();
    }
}
