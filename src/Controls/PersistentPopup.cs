using System.Windows.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// A popup that stays open until its IsOpen is cleared, such as a validation message under a text box.
    /// </summary>
    public class PersistentPopup : Popup
    {
        /// <summary>
        /// Constructs the popup, which clicks outside it do not close.
        /// </summary>
        public PersistentPopup()
        {
            StaysOpen = true;
        }
    }
}
