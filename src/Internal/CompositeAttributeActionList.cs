using System.Collections;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    ///     Internal class holding a collection of
    ///     <see cref="IModelAttributeActionList" />.
    /// </summary>
    internal sealed class CompositeAttributeActionList : ICompositeAttributeActionList, IEnumerable<IModelAttributeActionList>
    {
        /// <summary>
        /// A set holds each action list at most once; adding one twice is ignored, and the
        /// enumeration order is not defined.
        /// </summary>
        private readonly ISet<IModelAttributeActionList> _attributeActionLists = new HashSet<IModelAttributeActionList>();

        /// <summary>
        ///     Gets the enumerator for this class.
        /// </summary>
        /// <returns>Attribute Action List.</returns>
        public IEnumerator<IModelAttributeActionList> GetEnumerator()
        {
            return _attributeActionLists.GetEnumerator();
        }

        /// <summary>
        ///     Gets the enumerator for this class.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        ///     Adds an attribute action list to the list of action lists.
        /// </summary>
        /// <param name="attributeActionList">The action list to add.</param>
        public void AddAttributeActionList(IModelAttributeActionList attributeActionList)
        {
            // Model and view model overloads store into the same set, so one action list object
            // appears only once whichever overload adds it.
            _attributeActionLists.Add(attributeActionList);
        }

        /// <summary>
        ///     Adds an attribute action list to the list of action lists.
        /// </summary>
        /// <param name="attributeActionList">The action list to add.</param>
        public void AddAttributeActionList(IViewModelAttributeActionList attributeActionList)
        {
            _attributeActionLists.Add(attributeActionList);
        }

        /// <summary>
        ///     Removes an attribute action list from the list of action lists.
        /// </summary>
        /// <param name="attributeActionList">The action list to remove.</param>
        public void RemoveAttributeActionList(IModelAttributeActionList attributeActionList)
        {
            // Removing a list that was never added does nothing.
            _attributeActionLists.Remove(attributeActionList);
        }

        /// <summary>
        ///     Removes an attribute action list from the list of action lists.
        /// </summary>
        /// <param name="attributeActionList">The action list to remove.</param>
        public void RemoveAttributeActionList(IViewModelAttributeActionList attributeActionList)
        {
            _attributeActionLists.Remove(attributeActionList);
        }

        /// <summary>
        ///     Removes all action lists from the collection.
        /// </summary>
        public void Clear()
        {
            _attributeActionLists.Clear();
        }
    }
}
