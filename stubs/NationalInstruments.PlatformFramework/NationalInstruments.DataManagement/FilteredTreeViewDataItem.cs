// Stand-in for NationalInstruments.DataManagement.FilteredTreeViewDataItem<T> of the host's data management: a node of the host's filtered tree view dialog.
using System.Collections.Generic;

namespace NationalInstruments.DataManagement
{
    /// <summary>
    /// A node of a <see cref="FilteredTreeViewDialog"/>.
    /// </summary>
    /// <typeparam name="T">The type of the data items.</typeparam>
    public class FilteredTreeViewDataItem<T> : IFilteredTreeViewDataItem<T>
    {
        private readonly List<IFilteredTreeViewDataItem<T>> _children = new List<IFilteredTreeViewDataItem<T>>();

        /// <summary>
        /// Creates a node.
        /// </summary>
        /// <param name="label">The text shown for the node.</param>
        /// <param name="filterText">The further text the filter matches the node by, if any.</param>
        /// <param name="dataItem">The data item the node stands for.</param>
        /// <param name="isLeaf">Whether the node is a leaf.</param>
        public FilteredTreeViewDataItem(string label, string filterText, T dataItem, bool isLeaf)
        {
            Label = label;
            FilterText = filterText;
            DataItem = dataItem;
            IsLeaf = isLeaf;
        }

        /// <inheritdoc />
        public string Label { get; }

        /// <inheritdoc />
        public string FilterText { get; }

        /// <inheritdoc />
        public T DataItem { get; }

        /// <inheritdoc />
        public bool IsLeaf { get; }

        /// <inheritdoc />
        public bool IsSelectedByDefault { get; set; }

        /// <inheritdoc />
        public IReadOnlyList<IFilteredTreeViewDataItem<T>> Children => _children;

        /// <summary>
        /// Adds a child node.
        /// </summary>
        public void AddChild(IFilteredTreeViewDataItem<T> child) => _children.Add(child);
    }
}
