namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines a display column for the data grid in a <see cref="ListControl"/>.
    /// </summary>
    public sealed class ListModeControlColumnParameters
    {
        /// <summary>
        /// Defines a display column for the data grid in a <see cref="ListControl"/>
        /// </summary>
        /// <param name="doubleArrayAttribute">The attribute for this column</param>
        /// <param name="defaultValues">The value which will be used as a default value for added rows.</param>
        public ListModeControlColumnParameters(IDoubleArrayAttribute doubleArrayAttribute, double[] defaultValues) : this(doubleArrayAttribute, defaultValues, DefaultColumnMinWidth)
        {
        }

        /// <summary>
        /// Defines a display column for the data grid in a <see cref="ListControl"/>
        /// </summary>
        /// <param name="doubleArrayAttribute">The attribute for this column</param>
        /// <param name="defaultValues">The value which will be used as a default value for added rows.</param>
        /// <param name="columnMinWidth">The minimum width of the column.</param>
        public ListModeControlColumnParameters(IDoubleArrayAttribute doubleArrayAttribute, double[] defaultValues, double columnMinWidth)
        {
            // DefaultValues is never null; a null argument becomes a single element { 0 }, so
            // resizing pads with 0 rather than a range-coerced value.
            DoubleArrayAttribute = doubleArrayAttribute;
            DefaultValues = defaultValues ?? new double[1];
            ColumnMinWidth = columnMinWidth;
        }

        /// <summary>
        /// Gets the array of attributes to be displayed for this <see cref="ListModeControlColumnParameters"/>
        /// </summary>
        public IDoubleArrayAttribute DoubleArrayAttribute { get; }

        /// <summary>
        /// Gets the default value to be displayed when rows are added for this <see cref="ListModeControlColumnParameters"/>
        /// </summary>
        public double[] DefaultValues { get; }

        /// <summary>
        /// Gets the minimum width of the column.
        /// </summary>
        public double ColumnMinWidth { get; }

        /// <summary>
        /// The default width of a column is 20.0
        /// </summary>
        public const double DefaultColumnMinWidth = 20.0;
    }
}
