// Stand-in for NationalInstruments.DataManagement.FilteredTreeViewDialogViewModel<T> of the host's data management: the view model of the host's filtered tree view dialog.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Shell;

namespace NationalInstruments.DataManagement
{
    /// <summary>
    /// The view model of a <see cref="FilteredTreeViewDialog"/>, from which the user selects data items.
    /// </summary>
    /// <typeparam name="T">The type of the data items.</typeparam>
    public abstract class FilteredTreeViewDialogViewModel<T>
    {
        /// <summary>
        /// Creates the view model.
        /// </summary>
        /// <param name="site">The edit site the dialog is shown from.</param>
        protected FilteredTreeViewDialogViewModel(DocumentEditSite site)
        {
        }

        /// <summary>Gets the dialog's title.</summary>
        public abstract string DialogTitle { get; }

        /// <summary>Gets the data items of the leaves the user selected, in tree order; empty until the dialog is closed with OK.</summary>
        public IReadOnlyList<T> SelectedLeafItems { get; private set; } = new List<T>();

        /// <summary>
        /// Shows the dialog with the items of <see cref="GetDialogItemsAsync"/>, the leaves selected by default checked.
        /// On OK, updates <see cref="SelectedLeafItems"/>.
        /// </summary>
        /// <returns>True if the user closed the dialog with OK.</returns>
        public async Task<bool> ShowDialogAndUpdateItemsInModelAsync()
        {
            var items = (await GetDialogItemsAsync()).ToList();
            var selectedLeaves = new HashSet<IFilteredTreeViewDataItem<T>>(items.SelectMany(Flatten).Where(i => i.IsLeaf && i.IsSelectedByDefault));
            var dialog = new FilteredTreeViewDialog();
            Initialize(dialog);
            if (!dialog.ShowDialog(items, selectedLeaves))
            {
                return false;
            }
            SelectedLeafItems = items.SelectMany(Flatten).Where(selectedLeaves.Contains).Select(i => i.DataItem).ToList();
            return true;
        }

        /// <summary>
        /// Sets up the dialog before it is shown.
        /// </summary>
        protected virtual void Initialize(FilteredTreeViewDialog dialog)
        {
            dialog.Title = DialogTitle;
        }

        /// <summary>
        /// Gets the top nodes of the dialog's tree.
        /// </summary>
        protected abstract Task<IEnumerable<IFilteredTreeViewDataItem<T>>> GetDialogItemsAsync();

        private static IEnumerable<IFilteredTreeViewDataItem<T>> Flatten(IFilteredTreeViewDataItem<T> item) =>
            item.Children.SelectMany(Flatten).Prepend(item);
    }
}
