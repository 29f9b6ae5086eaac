// Stand-in for NationalInstruments.SourceModel.TransactionItem of the maker's source model.
namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// One change made to the model in a transaction.
    /// </summary>
    public class TransactionItem
    {
    }
}
