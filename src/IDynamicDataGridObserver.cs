namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A call back notification class to be notified when a given cell has been updated in a grid.
    /// </summary>
    public interface IDynamicDataGridObserver
    {
        /// <summary>
        /// Called back when a data cell is updated.
        /// </summary>
        /// <param name="rowIndex">Row index of the data cell.</param>
        /// <param name="columnIndex">Column index of the data cell</param>
        /// <remarks>The grid is located on the recently updated data cell, so one could decide to query that cell's value.</remarks>
        void OnDynamicDataGridCellUpdated(int rowIndex, int columnIndex);
    }
}
