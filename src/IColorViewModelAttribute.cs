namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// This interface represents a color attribute type for the UI view specific implementations.
    /// </summary>
    public interface IColorViewModelAttribute : IViewModelAttribute, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a hexadecimal value indicating the color of the plot. This value is represented as a string with the form "#AARRGGBB" where AARRGGBB are 8
        /// hex digits representing a color in the format Alpha, Red, Green, Blue.
        /// </summary>
        string CurrentValue { get; set; }

        /// <summary>
        /// Gets the list of custom color values.
        /// </summary>
        IEnumerable<string> CustomColors { get; }
        
        /// <summary>
        /// Gets the title for <see cref="CustomColors"/> list.
        /// </summary>
        string CustomColorsTitle { get; }

        /// <summary>
        /// Gets or Sets a value for displaying the color gradient using the <see cref="CurrentValue"/>.
        /// </summary>
        bool GradientEnabled { get; set; }

        /// <summary>
        /// Gets the title for color view model attribute.
        /// </summary>
        string ColorBoxText { get; }
    }
}
