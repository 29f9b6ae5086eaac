// Stand-in for the host's system model tree: the root element that holds a target's hardware and tells its observers of each addition and removal.
using System.Collections.Generic;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// The root of a target's hardware in the system model.
    /// </summary>
    public class Tree : Element, ITree
    {
        private readonly List<ISystemModelContent> _content = new List<ISystemModelContent>();

        /// <summary>Gets the hardware in the tree, in the order it was added.</summary>
        public IReadOnlyList<ISystemModelContent> Content => _content;

        /// <summary>
        /// Adds the hardware to the tree and tells the observers.
        /// </summary>
        public void Add(SystemModelContent hardware)
        {
            _content.Add(hardware);
            NotifyComponentAdded(hardware, _content.Count - 1, new TransactionItem());
        }

        /// <summary>
        /// Removes the hardware from the tree and tells the observers.
        /// </summary>
        public void Remove(SystemModelContent hardware)
        {
            if (_content.Remove(hardware))
            {
                NotifyComponentRemoved(hardware, new TransactionItem());
            }
        }
    }
}
