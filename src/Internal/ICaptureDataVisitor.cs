namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Visitor over the kinds of captured data items.
    /// </summary>
    public interface ICaptureDataVisitor
    {
        /// <summary>
        /// Dispatches a call to VisitAnalogWaveformData using the encapsulated data item.
        /// </summary>
        /// <param name="dataItem">The encapsulated analog waveform data item</param>
        void VisitAnalogWaveformData(AnalogWaveformDataItem dataItem);

        /// <summary>
        /// Dispatches a call to VisitTabularData using the encapsulated data item.
        /// </summary>
        /// <param name="dataItem">The encapsulated tabular data item</param>
        void VisitTabularData(TabularDataItem dataItem);

        /// <summary>
        /// Dispatches a call to VisitXYData using the encapsulated data item.
        /// </summary>
        /// <typeparam name="TxData">The type of the x data.</typeparam>
        /// <typeparam name="TyData">The type of the y data.</typeparam>
        /// <param name="dataItem">The encapsulated XY data item</param>
        void VisitXYData<TxData, TyData>(XYDataItem<TxData, TyData> dataItem);

        /// <summary>
        /// Dispatches a call to VisitRelativeWaveformData using the encapsulated data item.
        /// </summary>
        /// <param name="dataItem">The encapsulated waveform data item</param>
        void VisitRelativeWaveformData(RelativeWaveformDataItem dataItem);

        /// <summary>
        /// Dispatches a call to VisitScalarData using the encapsulated data item.
        /// </summary>
        /// <typeparam name="TData">The type of the scalar data.</typeparam>
        /// <param name="dataItem">The encapsulated scalar data item</param>
        void VisitScalarData<TData>(ScalarDataItem<TData> dataItem);
    }
}
