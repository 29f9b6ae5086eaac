// Stand-in for NationalInstruments.Controls.Tables.Model.IDataColumn of the maker's controls assembly: a plain interface.
namespace NationalInstruments.Controls.Tables.Model
{
    /// <summary>
    /// A column of a table's data.
    /// </summary>
    public interface IDataColumn
    {
    }
}
