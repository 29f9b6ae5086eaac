// Stand-in for NationalInstruments.DataManagement.IFilteredTreeViewDataItem<T> of the host's data management: a node of the host's filtered tree view dialog.
using System.Collections.Generic;

namespace NationalInstruments.DataManagement
{
    /// <summary>
    /// A node of a <see cref="FilteredTreeViewDialog"/>: a group, or a leaf that stands for a data item.
    /// </summary>
    /// <typeparam name="T">The type of the data items.</typeparam>
    public interface IFilteredTreeViewDataItem<T>
    {
        /// <summary>Gets the text shown for the node.</summary>
        string Label { get; }

        /// <summary>Gets the further text the filter matches the node by, if any.</summary>
        string FilterText { get; }

        /// <summary>Gets the data item the node stands for.</summary>
        T DataItem { get; }

        /// <summary>Gets a value indicating whether the node is a leaf, whose data item can be selected.</summary>
        bool IsLeaf { get; }

        /// <summary>Gets a value indicating whether the node is selected when the dialog opens.</summary>
        bool IsSelectedByDefault { get; }

        /// <summary>Gets the child nodes.</summary>
        IReadOnlyList<IFilteredTreeViewDataItem<T>> Children { get; }
    }
}
