// Stand-in for the pointer position that the maker's platform hands with a pointer event: where the pointer is, relative to a visual.
using System;
using System.Drawing;
using System.Windows;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Where the pointer is, relative to a visual.
    /// </summary>
    public sealed class PlatformPointerPosition
    {
        private readonly Func<IInputElement, System.Windows.Point> _getPosition;

        /// <summary>
        /// Takes the position from <paramref name="getPosition"/>, such as Mouse.GetPosition.
        /// </summary>
        public PlatformPointerPosition(Func<IInputElement, System.Windows.Point> getPosition)
        {
            _getPosition = getPosition;
        }

        /// <summary>
        /// The position relative to <paramref name="relativeTo"/>, in its units.
        /// </summary>
        public PointF GetPosition(PlatformVisual relativeTo)
        {
            System.Windows.Point position = _getPosition(relativeTo.AsFrameworkElement);
            return new PointF((float)position.X, (float)position.Y);
        }
    }
}
