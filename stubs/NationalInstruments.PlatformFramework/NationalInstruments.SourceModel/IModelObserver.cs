// Stand-in for NationalInstruments.SourceModel.IModelObserver of the maker's source model.
namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Is told of the changes of the elements it observes.
    /// </summary>
    public interface IModelObserver
    {
        /// <summary>A component was added to the owner.</summary>
        void ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem);

        /// <summary>A component was removed from the owner.</summary>
        void ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem);

        /// <summary>The element is detached from its model; returns whether the observer is to be detached too.</summary>
        bool ModelDetached(Element modelElement);

        /// <summary>A property of the element changed.</summary>
        void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem);
    }
}
