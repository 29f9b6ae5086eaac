using NationalInstruments.DataManagement.IO;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.InstrumentFramework.Internal;
using System;
using System.Linq;
using PrecisionDateTime = NationalInstruments.PrecisionDateTime;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Save features for data visitor.
    /// </summary>
    public sealed class TdmsCaptureDataVisitor : ICaptureDataVisitor
    {
        /// <summary>
        /// Property names written into the file. These are fixed keys that readers of the file look
        /// for, so changing a string changes how the data is interpreted.
        /// </summary>
        private const string DescriptionKey = "Description";
        private const string TdmsPropertyValueWfXColumns = "multiple";
        private const string TdmsGroupTimeStamp = "NI_LV_DataItem_Group_Timestamp";
        private const string TdmsChannelUnit = "NI_UnitDescription";
        private const string TdmsChannelDescription = "NI_ChannelDescription";
        private const string TdmsPropertyWfXColumns = "wf_xcolumns";
        private const string TdmsXChannel = "xchannel";

        /// <summary>
        /// The session is opened in the constructor and disposed by FlushToFile once every expected
        /// item has been visited.
        /// </summary>
        private IDataIOProvider dataIOProvider;
        private IDataIOSession dataIOSession;
        private int numberOfDataItems;

        /// <summary>
        /// Visitor to add the data items to a tdms file.
        /// </summary>
        /// <param name="host">host</param>
        /// <param name="pathToSave">path used for the tdms file output</param>
        /// <param name="numberOfDataItems">The number of data items showing up when visitor is being called</param>
        public TdmsCaptureDataVisitor(Composition.ICompositionHost host, string pathToSave, int numberOfDataItems)
        {
            // This count must equal the number of Visit calls. Too few calls leave the session
            // open, and any call after it reaches zero writes to a disposed session.
            this.numberOfDataItems = numberOfDataItems;
            dataIOProvider = host.GetSharedExportedValue<DataIOHelper>().DefaultIOProvider;
            dataIOSession = dataIOProvider.NewSession(pathToSave);
        }

        /// <summary>
        /// Write Data Values to the file.
        /// </summary>
        /// <param name="dataItem">data item to be writen</param>
        public void VisitAnalogWaveformData(AnalogWaveformDataItem dataItem)
        {
            // Each visit sets this flag itself because VisitXYData switches it to true, and the
            // setting would otherwise carry over to later items.
            dataIOSession.TreatDataNamesAsChannelNames = false;
            var groupname = dataItem.GetAnnotation(AnnotationKey.Header, NationalInstruments.InstrumentFramework.Resources.Strings.AnalogWaveform);
            SetGroupTimeStamp(groupname);
            dataIOProvider.WriteData(dataIOSession, groupname, dataItem.Source, dataItem.WaveformData.GetNIType(), dataItem.WaveformData);
            SetChannelDescription(dataItem, groupname);
            numberOfDataItems--;
            FlushToFile();
        }

        /// <summary>
        /// Write Data Values to the file.
        /// </summary>
        /// <param name="dataItem">data item to be writen </param>
        public void VisitRelativeWaveformData(RelativeWaveformDataItem dataItem)
        {
            dataIOSession.TreatDataNamesAsChannelNames = false;
            var relativeWaveform = dataItem.RelativeWaveformData;
            var labelData = dataItem.GetAnnotation(AnnotationKey.Header, NationalInstruments.InstrumentFramework.Resources.Strings.RelativeWaveformData);
            DynamicCluster relativeWaveformData = new DynamicCluster(
                    new[]
                        {
                            NationalInstruments.InstrumentFramework.Resources.Strings.StartTime,
                            NationalInstruments.InstrumentFramework.Resources.Strings.SampleInterval,
                            NationalInstruments.InstrumentFramework.Resources.Strings.SamplesLabel
                        },
                    new object[] { relativeWaveform.StartTime, relativeWaveform.SampleInterval, relativeWaveform.GraphableWaveform.Samples.ToArray() });
            SetGroupTimeStamp(labelData);
            dataIOProvider.WriteData(dataIOSession, labelData, dataItem.Source, relativeWaveformData.GetNIType(), relativeWaveformData);
            SetChannelDescription(dataItem, labelData);

            numberOfDataItems--;
            FlushToFile();
        }

        /// <summary>
        /// Write Data Values to the file.
        /// </summary>
        /// <param name="dataItem">data item to be written </param>
        public void VisitTabularData(TabularDataItem dataItem)
        {
            dataIOSession.TreatDataNamesAsChannelNames = false;
            var groupname = dataItem.GetAnnotation(AnnotationKey.Header, NationalInstruments.InstrumentFramework.Resources.Strings.TabularData);

            // A Headers item is written only when the group has no data items yet, so repeated
            // header rows do not pile up. Every other source is always written.
            if (!dataIOProvider.GetDataItems(dataIOSession, groupname).Any() || !dataItem.Source.Equals(NationalInstruments.InstrumentFramework.Resources.Strings.Headers))
            {
                SetGroupTimeStamp(groupname);
                dataIOProvider.WriteData(dataIOSession, groupname, dataItem.Source, dataItem.Data.GetNIType(), dataItem.Data);
                SetChannelDescription(dataItem, groupname);
            }

            // The count is decremented even when the header write is skipped, so skipped items
            // still move the session toward disposal.
            numberOfDataItems--;
            FlushToFile();
        }

        /// <summary>
        /// Write Data Values to the file.
        /// </summary>
        /// <typeparam name="TxData">The type of the x data.</typeparam>
        /// <typeparam name="TyData">The type of the y data.</typeparam>
        /// <param name="dataItem">data item to be written </param>
        public void VisitXYData<TxData, TyData>(XYDataItem<TxData, TyData> dataItem)
        {
            // XY data is the one kind that writes with data names treated as channel names. Each
            // vector becomes its own channel, named by its Name.
            dataIOSession.TreatDataNamesAsChannelNames = true;
            var groupname = dataItem.GetAnnotation(AnnotationKey.Header, NationalInstruments.InstrumentFramework.Resources.Strings.XYData);

            // Mark all channels with wfxcolumns, so that NIDataModel can interpret the data correctly as a collection of WaveformData instead of a collection of XYVectorData.
            dataIOProvider.SetProperties(dataIOSession, groupname, null, new[] { TdmsPropertyWfXColumns }, new object[] { TdmsPropertyValueWfXColumns });

            // The group timestamp is overwritten on every visit, so a group shared by several
            // items ends up with the time of the last write.
            SetGroupTimeStamp(groupname);

            var xDataVector = dataItem.XData;
            // The x channel is written before the y channels, and each y channel stores this name
            // as its xchannel property.
            this.SetXChannelProperties(groupname, xDataVector);
            dataIOProvider.WriteData(dataIOSession, groupname, xDataVector.Name, xDataVector.Data.GetNIType(), xDataVector.Data);

            var xChannelIdentifier = xDataVector.Name;
            foreach (var yDataVector in dataItem.YData)
            {
                this.SetYChannelProperties(groupname, yDataVector, xChannelIdentifier);
                dataIOProvider.WriteData(dataIOSession, groupname, yDataVector.Name, yDataVector.Data.GetNIType(), yDataVector.Data);
            }

            numberOfDataItems--;
            FlushToFile();
        }

        /// <summary>
        /// Write Data Values to the file.
        /// </summary>
        /// <typeparam name="TData">The type of the scalar data.</typeparam>
        /// <param name="dataItem">data item to be written</param>
        public void VisitScalarData<TData>(ScalarDataItem<TData> dataItem)
        {
            dataIOSession.TreatDataNamesAsChannelNames = false;
            TData scalarValue = dataItem.ScalarValue;
            // Scalars fall back to the same default group name as tabular data, so the two can
            // share a group when neither has a Header annotation.
            var groupName = dataItem.GetAnnotation(AnnotationKey.Header, NationalInstruments.InstrumentFramework.Resources.Strings.TabularData);
            SetGroupTimeStamp(groupName);
            dataIOProvider.WriteData(dataIOSession, groupName, dataItem.Source, scalarValue.GetNIType(), scalarValue);
            numberOfDataItems--;
            FlushToFile();
        }

        private void FlushToFile()
        {
            // This check tests for exactly zero, so a count that starts at or below zero never
            // disposes the session.
            if (numberOfDataItems == 0)
            {
                dataIOSession.Dispose();
            }
        }

        private void SetChannelDescription(IDataItem dataItem, string groupName)
        {
            var description = dataItem.GetAnnotation(AnnotationKey.Description, null);
            // A null or empty description writes no property at all, rather than an empty one.
            if (string.IsNullOrEmpty(description))
            {
                return;
            }

            dataIOProvider.SetProperties(
                dataIOSession,
                groupName,
                dataItem.Source,
                new[] { DescriptionKey },
                new[] { description });
        }

        private void SetGroupTimeStamp(string groupName)
        {
            dataIOProvider.SetProperties(
                dataIOSession,
                groupName,
                null,
                new[] { TdmsGroupTimeStamp },
                new object[] { PrecisionDateTime.Now.ToString() });
        }

        /// <summary>
        /// Sets the x channel properties.
        /// </summary>
        /// <typeparam name="TData">The type of the data.</typeparam>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="xVector">The x vector.</param>
        private void SetXChannelProperties<TData>(string groupName, XYDataVector<TData> xVector)
        {
            this.SetCommonChannelProperties(groupName, xVector);
            this.SetMetaDataProperties(groupName, xVector);
        }

        /// <summary>
        /// Sets the y channel properties.
        /// </summary>
        /// <typeparam name="TData">The type of the data.</typeparam>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="yVector">The y vector.</param>
        /// <param name="xChannelIdentifier">The x channel identifier.</param>
        private void SetYChannelProperties<TData>(string groupName, XYDataVector<TData> yVector, string xChannelIdentifier)
        {
            this.SetCommonChannelProperties(groupName, yVector);
            dataIOProvider.SetProperties(
                dataIOSession,
                groupName,
                yVector.Name,
                new[] { TdmsXChannel },
                new[] { (object)xChannelIdentifier });

            this.SetMetaDataProperties(groupName, yVector);
        }

        /// <summary>
        /// Sets the common channel properties.
        /// </summary>
        /// <typeparam name="TData">The type of the data.</typeparam>
        /// <param name="groupName">Name of the Group.</param>
        /// <param name="vector">The vector to extract the channel properties fromt.</param>
        private void SetCommonChannelProperties<TData>(string groupName, XYDataVector<TData> vector)
        {
            dataIOProvider.SetProperties(
                dataIOSession,
                groupName,
                vector.Name,
                new[] { TdmsChannelUnit, TdmsChannelDescription },
                new object[] { vector.Unit, vector.Description });
        }

        /// <summary>
        /// Sets the custom meta data as properties for groupName/vector in the session.
        /// </summary>
        /// <typeparam name="TData">The type of the data in vector.</typeparam>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="vector">The vector.</param>
        private void SetMetaDataProperties<TData>(string groupName, XYDataVector<TData> vector)
        {
            // Set any custom meta data added to the vector.
            if (vector.Properties == null || !vector.Properties.Any())
            {
                // With no custom metadata there is nothing to write, so no SetProperties call is
                // made.
                return;
            }

            // Keys and values are enumerated from the same collection with no change in between,
            // so index i in both arrays refers to one pair.
            var properties = vector.Properties.Keys.ToArray();
            var propertyValues = vector.Properties.Values.ToArray();
            dataIOProvider.SetProperties(
                dataIOSession,
                groupName,
                vector.Name,
                properties,
                propertyValues);
        }
    }
}
