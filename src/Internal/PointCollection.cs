using System.Collections.Generic;
using System.Windows;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A collection of <see cref="Point"/>
    /// </summary>
    public class PointCollection : IPointCollection
    {
        private readonly List<Point> _points = new List<Point>();

        /// <summary>
        /// Constructor for creating a new PointCollection.
        /// </summary>
        public PointCollection()
        {
        }

        /// <summary>
        /// Copy constructor for PointCollection.
        /// </summary>
        /// <param name="other">PointCollection to copy</param>
        public PointCollection(IPointCollection other)
        {
            // Copies the current points. Later changes to the source collection do not affect this
            // copy, but the Point values are copied and not shared.
            _points.AddRange(other.Points);
        }

        /// <summary>
        /// The points that are appended to <see cref="PointCollection"/>.
        /// </summary>
        public IEnumerable<Point> Points => _points;

        /// <summary>
        /// Empty Point Collection
        /// </summary>
        public static PointCollection Empty => new PointCollection();

        /// <summary>
        /// Count of points in <see cref="PointCollection"/>
        /// </summary>
        public int Count => _points.Count;

        /// <summary>
        /// Appends a new point to the collection.
        /// </summary>
        /// <param name="point"> The point to add.</param>
        public void Append(Point point)
        {
            _points.Add(point);
        }

        /// <summary>
        /// Appends a collection of new <see cref="System.Windows.Point"/> to the collection.
        /// </summary>
        /// <param name="points"> The New Points to append.</param>
        public void Append(IEnumerable<Point> points)
        {
            _points.AddRange(points);
        }

        /// <summary>
        /// Clears the <see cref="System.Windows.Point"/> from the collection.
        /// </summary>
        public void Clear()
        {
            _points.Clear();
        }
    }
}
