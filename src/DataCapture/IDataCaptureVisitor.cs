namespace NationalInstruments.InstrumentFramework.DataCapture
{
    /// <summary>
    /// Visits each kind of captured data item, to write it out.
    /// </summary>
    public interface IDataCaptureVisitor
    {
        /// <summary>
        /// Visits an analog waveform data item.
        /// </summary>
        /// <param name="dataItem">The analog waveform data item.</param>
        void VisitAnalogWaveformData(AnalogWaveformDataItem dataItem);

        /// <summary>
        /// Visits a relative waveform data item.
        /// </summary>
        /// <param name="dataItem">The relative waveform data item.</param>
        void VisitRelativeWaveformData(RelativeWaveformDataItem dataItem);

        /// <summary>
        /// Visits a spectrum data item.
        /// </summary>
        /// <param name="dataItem">The spectrum data item.</param>
        void VisitSpectrumData(SpectrumDataItem dataItem);

        /// <summary>
        /// Visits a scalar data item.
        /// </summary>
        /// <typeparam name="TData">The type of the scalar value.</typeparam>
        /// <param name="dataItem">The scalar data item.</param>
        void VisitScalarData<TData>(ScalarDataItem<TData> dataItem);

        /// <summary>
        /// Visits a tabular data item.
        /// </summary>
        /// <param name="dataItem">The tabular data item.</param>
        void VisitTabularData(TabularDataItem dataItem);

        /// <summary>
        /// Visits an XY data item.
        /// </summary>
        /// <typeparam name="TxData">The type of the x data.</typeparam>
        /// <typeparam name="TyData">The type of the y data.</typeparam>
        /// <param name="dataItem">The XY data item.</param>
        void VisitXYData<TxData, TyData>(XYDataItem<TxData, TyData> dataItem);
    }
}
