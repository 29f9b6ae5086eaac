using System.Windows.Media;
using NationalInstruments.DataManagement.Design;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides a binding interface for <see cref="GraphPlotBinder"/>.
    /// <para>
    /// Introduced in version 15.0
    /// </para>
    /// </summary>
    public interface IGraphPlotBinder
    {
        /// <summary>
        /// Gets or sets the label.
        /// The label should not be null, otherwise Graph will fail on following assert code:
        ///     Debug.Assert(!string.IsNullOrEmpty(value), "The Plot label cannot be null.");
        /// </summary>
        string Label { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        SolidColorBrush Color { get; set; }

        /// <summary>
        /// Gets or sets wether the graph plot is visible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the plot line.
        /// </summary>
        double Thickness { get; set; }

        /// <summary>
        /// Gets or sets the Y value of the custom formatter.
        /// </summary>
        IMeasurementValueFormatter CustomYValueFormatter { get; set; }

        /// <summary>
        /// Sets the z-index of the graph plot.
        /// In WPF, items with a higher index will be drawn above teh ones with a lower index.
        /// </summary>
        /// <param name="value">The z-index of the plot.</param>
        void SetPlotZIndex(int value);

        /// <summary>
        /// Unwraps a plot binder.
        /// </summary> 
        GraphPlotBinder Unwrap();
    }
}
