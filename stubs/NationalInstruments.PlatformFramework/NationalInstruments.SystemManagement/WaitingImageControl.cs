// Stand-in for NationalInstruments.SystemManagement.WaitingImageControl of the host's UI: a plain control that stands for the spinning wait image.
using System.Windows.Controls;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// Whether the wait image spins.
    /// </summary>
    public enum SpinningImageState
    {
        /// <summary>The image spins.</summary>
        Resumed
    }

    /// <summary>
    /// An image shown while the user waits.
    /// </summary>
    public class WaitingImageControl : Control
    {
        /// <summary>Whether the image spins.</summary>
        public SpinningImageState SpinningImageState { get; set; }

        /// <summary>Whether the image is shown on a dark background.</summary>
        public bool IsDarkBackground { get; set; }
    }
}
