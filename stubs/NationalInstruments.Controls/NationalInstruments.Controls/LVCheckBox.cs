// Stand-in for NationalInstruments.Controls.LVCheckBox of the maker's controls assembly: a plain check box.
using System.Windows.Controls;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// A check box.
    /// </summary>
    public class LVCheckBox : CheckBox
    {
    }
}
