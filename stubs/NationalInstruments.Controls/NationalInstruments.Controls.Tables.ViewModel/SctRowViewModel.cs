// Stand-in for NationalInstruments.Controls.Tables.ViewModel.SctRowViewModel of the maker's controls assembly: a plain class.
namespace NationalInstruments.Controls.Tables.ViewModel
{
    /// <summary>
    /// A row of a table.
    /// </summary>
    public class SctRowViewModel
    {
    }
}
