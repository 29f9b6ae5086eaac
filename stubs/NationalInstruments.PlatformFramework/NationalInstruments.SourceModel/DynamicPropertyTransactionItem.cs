// Stand-in for the host source model's transaction item of a dynamic property change.
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// The change of a dynamic property's value, with its values before and after.
    /// </summary>
    public class DynamicPropertyTransactionItem : TransactionItem
    {
        /// <summary>Creates the item of the change.</summary>
        public DynamicPropertyTransactionItem(SymbolValueChange symbolValueUpdate)
        {
            SymbolValueUpdate = symbolValueUpdate;
        }

        /// <summary>Gets the property's symbol and its values before and after.</summary>
        public SymbolValueChange SymbolValueUpdate { get; }
    }
}
