using System.Collections.Generic;
using System.Windows;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// An attribute whose value is a collection of points.
    /// </summary>
    public interface IPointCollectionAttribute : IReferenceAttribute<IPointCollection>
    {
        /// <summary>
        /// Gets the points.
        /// </summary>
        IPointCollection CurrentValue { get; set; }

        /// <summary>
        /// Appends a point.
        /// </summary>
        void Append(Point newPoint);

        /// <summary>
        /// Appends the points made of the x and y values, pair by pair.
        /// </summary>
        void Append(IEnumerable<double> xAxisData, IEnumerable<double> yAxisData);

        /// <summary>
        /// Appends points.
        /// </summary>
        void Append(IEnumerable<Point> points);

        /// <summary>
        /// Removes every point.
        /// </summary>
        void Clear();

        /// <summary>
        /// Creates a copy of the attribute.
        /// </summary>
        IPointCollectionAttribute Duplicate();
    }
}
