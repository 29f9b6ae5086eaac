// Stand-in for NationalInstruments.ContextualHelp.UIPosition of the host's context help.
namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// A position on the screen, such as the mouse's.
    /// </summary>
    public readonly struct UIPosition
    {
        /// <summary>Creates the position.</summary>
        public UIPosition(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>Gets the horizontal coordinate.</summary>
        public double X { get; }

        /// <summary>Gets the vertical coordinate.</summary>
        public double Y { get; }
    }
}
