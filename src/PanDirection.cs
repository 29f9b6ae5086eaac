using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The direction of a pan gesture on a graph; a gesture near items of both orientations pans both ways.
    /// </summary>
    [Flags]
    public enum PanDirection
    {
        /// <summary>
        /// No direction decided yet.
        /// </summary>
        Indeterminate = 0,

        /// <summary>
        /// Along the horizontal axis.
        /// </summary>
        Horizontal = 1,

        /// <summary>
        /// Along the vertical axis.
        /// </summary>
        Vertical = 2
    }
}
