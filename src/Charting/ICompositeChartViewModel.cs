using System.Collections.ObjectModel;

namespace NationalInstruments.InstrumentFramework.Charting
{
    /// <summary>
    /// A set of charts that share one time axis.
    /// </summary>
    public interface ICompositeChartViewModel
    {
        /// <summary>
        /// Gets the charts, each an <see cref="IChartViewModel"/>.
        /// </summary>
        ObservableCollection<object> ChartViewModels { get; }
    }
}
