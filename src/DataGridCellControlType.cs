namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines a list of supported DataGridCellControls.
    /// </summary>
    public enum DataGridCellControlType
    {
        /// <summary>
        /// Defines a simple textblock cell control.
        /// </summary>
        TextBlock,

        /// <summary>
        /// Defines a ReadWriteDoubleNumericTextBox.
        /// </summary>
        ReadWriteDoubleNumericTextBox,

        /// <summary>
        /// Defines a ReadWriteDoubleNumericTextBoxWithAutoWidth.
        /// </summary>
        ReadWriteDoubleNumericTextBoxWithAutoWidth,

        /// <summary>
        /// Defines a ReadOnlyDoubleNumericTextBox.
        /// </summary>
        ReadOnlyDoubleNumericTextBox
    }
}
