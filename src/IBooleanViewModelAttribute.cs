namespace NationalInstruments.InstrumentFramework
{
    using System.ComponentModel;

    /// <summary>
    /// Represents a simple On/Off attribute type for view specific implementations, such as Enabled or Active.
    /// </summary>
    public interface IBooleanViewModelAttribute : IViewModelAttribute, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the current value hardware of the attribute.
        /// </summary>
        bool? CurrentValue { get; set; }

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
        /// Gets the <see cref="BooleanControlType" />.
        /// </summary>
        BooleanControlType ControlType { get; }
    }
}
