// Stand-in for NationalInstruments.DataManagement.FilteredTreeView of the host's data management: the options of the tree in the host's filtered tree view dialog.
namespace NationalInstruments.DataManagement
{
    /// <summary>
    /// The options of the tree of a <see cref="FilteredTreeViewDialog"/>.
    /// </summary>
    public class FilteredTreeView
    {
        /// <summary>
        /// Gets or sets a value indicating whether the tree shows only the initially selected items when it opens;
        /// the stand-in always shows them all.
        /// </summary>
        public bool DisplayInitiallySelectedItems { get; set; }
    }
}
