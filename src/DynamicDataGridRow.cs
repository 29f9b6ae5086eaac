using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a row in the dynamically generated <see cref="Controls.DynamicDataGridControl"/>
    /// This type contains a list of <see cref="DynamicDataGridCellContent"/> objects, each of which
    /// represents a cell in the DataGrid, and the row index on which it is built.
    /// </summary>
    public sealed class DynamicDataGridRow
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DynamicDataGridRow"/>
        ///  with specified dynamic DataGrid cell content and row index.
        /// </summary>
        /// <param name="dynamicDataGridCellContents">Collection of dynamic DataGrid cell contents.</param>
        /// <param name="rowIndex">Index of the row representing this instance.</param>
        public DynamicDataGridRow(IList<DynamicDataGridCellContent> dynamicDataGridCellContents, int rowIndex)
        {
            // The list passed in is stored as it is, so later changes to it show up in this row.
            DynamicDataGridCellContents = dynamicDataGridCellContents;
            RowIndex = rowIndex;
        }

        /// <summary>
        /// Dynamic DataGrid cell contents.
        /// </summary>
        public IList<DynamicDataGridCellContent> DynamicDataGridCellContents { get; }

        /// <summary>
        /// Zero-based index of the row representing this instance.
        /// </summary>
        public int RowIndex { get; }
    }
}
