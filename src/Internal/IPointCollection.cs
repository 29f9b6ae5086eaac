using System.Collections.Generic;
using System.Windows;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A growing collection of points.
    /// </summary>
    public interface IPointCollection
    {
        /// <summary>
        /// Gets the points in the order they were appended.
        /// </summary>
        IEnumerable<Point> Points { get; }

        /// <summary>
        /// Appends a point.
        /// </summary>
        void Append(Point point);

        /// <summary>
        /// Appends points.
        /// </summary>
        void Append(IEnumerable<Point> points);

        /// <summary>
        /// Removes every point.
        /// </summary>
        void Clear();
    }
}
