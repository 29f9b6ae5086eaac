namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines a strategy for handling the conversion and display of boolean view modl attributes.
    /// </summary>
    public interface IBooleanViewModelAttributeStrategy : IUpdateActionFactory
    {
        /// <summary>
        /// Gets or sets the current value hardware of the attribute.
        /// </summary>
        object CurrentValueAsObject { get; set; }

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
    }
}
