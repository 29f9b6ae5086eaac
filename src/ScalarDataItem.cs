using NationalInstruments.InstrumentFramework.DataCapture;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a property that reports a scalar value.
    /// </summary>
    /// <typeparam name="TData">The type of scalar value.</typeparam>
    public sealed class ScalarDataItem<TData> : BaseDataItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScalarDataItem{TData}"/> class.
        /// </summary>
        /// <param name="source">The name of the resource associated with this property.</param>
        /// <param name="scalarValue">The property's scalar value.</param>
        public ScalarDataItem(string source, TData scalarValue) : base(source)
        {
            ScalarValue = scalarValue;
        }

        /// <summary>
        /// Gets the scalar value.
        /// </summary>
        public TData ScalarValue { get; }

        /// <inheritdoc/>
        public override void Accept(IDataCaptureVisitor dataCaptureVisitor)
        {
            // Double dispatch: the visitor picks its scalar-specific handling through this call.
            dataCaptureVisitor.VisitScalarData(this);
        }

        /// <inheritdoc/>
        public override bool HasData()
        {
            // A scalar always counts as having data, even when the value is null or default.
            // Waveform items instead check their sample count.
            return true;
        }
    }
}
